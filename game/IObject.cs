/*
 * Abstract base for interactive scene objects: subclasses must supply Start, Update, Interact and
 * InteractFast, which takes an eItem.
 */
using UnityEngine;

public abstract class IObject : MonoBehaviour {

    protected bool interacted;

    public abstract void Start();

    public abstract void Update();

    public abstract void Interact();

    public abstract void InteractFast(eItem _Item);
}
