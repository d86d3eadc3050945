/*
 * Spins the object about its local up axis at velocidad times multiplicador degrees per second
 * while activado is true.
 */
using UnityEngine;

public class Engranaje : MonoBehaviour {
    [HideInInspector]
    public float multiplicador = 1;
    public bool activado = true;
    public float velocidad = 1f;


    private void Update()
    {
        if (activado == true)
        {
            transform.Rotate(Vector3.up, Time.deltaTime * velocidad * multiplicador);
        }
    }
}
