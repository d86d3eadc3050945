/*
 * Each frame, sets the attached light's intensity from Perlin noise sampled along time, with Main
 * picking a random noise row so separate lights flicker differently.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Light))]
[Serializable]
public class luz_fuego_pasilloenfermeri : MonoBehaviour
{
    public float minIntensity;

    public float maxIntensity;

    private float random;

    public luz_fuego_pasilloenfermeri()
    {
        minIntensity = 0.25f;
        maxIntensity = 0.5f;
    }

    public virtual void Update()
    {
        float noise = Mathf.PerlinNoise(random, Time.time);
        // Lerp clamps noise to 0–1, so intensity stays between the bounds.
        light.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
    }

    public virtual void Main()
    {
        random = UnityEngine.Random.Range(0f, 65535f);
    }
}
