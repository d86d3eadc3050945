/*
 * On start, tells its serialized ThrownBengalaEffect to initialize its effects.
 */
using UnityEngine;

public class ThrownBengala : MonoBehaviour 
{
    [SerializeField]
    private ThrownBengalaEffect bengalaEffect;

    void Start()
    {
        bengalaEffect.InitializeEffects();
    }
}
