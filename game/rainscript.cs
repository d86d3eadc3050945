/*
 * Each frame after updates, the emitter's particles are split by energy: those above burstEnergy
 * are dropped, each spawning a clone of explosionObject (if set) at its position, parented to this
 * object; the rest are copied in their original order into a new array and written back.
 */
using System;
using UnityEngine;

[Serializable]
public class rainscript : MonoBehaviour
{
    public float burstEnergy;

    public Transform explosionObject;

    public rainscript()
    {
        // The test is strict, so a particle with exactly 10 energy is kept.
        burstEnergy = 10f;
    }

    public virtual void LateUpdate()
    {
        Particle[] particles = particleEmitter.particles;
        // Sized to the whole particle array so it can hold every kept index, even if none burst.
        int[] hitindices = new int[particles.Length];
        int keptCount = 0;
        for (int index = 0; index < particleEmitter.particleCount; ++index)
        {
            if (particles[index].energy > burstEnergy)
            {
                particles[index].color = Color.yellow;
                if (explosionObject)
                {
                    Transform transformClone = (Transform) UnityEngine.Object.Instantiate(explosionObject, particles[index].position, Quaternion.identity);
                    transformClone.parent = transform;
                }
            }
            else
            {
                // Appends a kept index; e.g. keeping particles 0 and 2 gives hitindices {0, 2} and
                // keptCount = 2.
                hitindices[keptCount] = index;
                keptCount++;
            }
        }
        Particle[] keptParticles = new Particle[keptCount];
        for (int index = 0; index < keptCount; ++index)
        {
            keptParticles[index] = particles[hitindices[index]];
        }
        particleEmitter.particles = keptParticles;
    }

    public virtual void Main()
    {
    }
}
