/*
 * Each frame after updates, the emitter's particles are split by energy: those above burstEnergy
 * are dropped, each spawning a clone of explosionObject (if set) at its position, parented to this
 * object; the rest are copied in their original order into a new array and written back.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class rainscript : UnityEngine.MonoBehaviour
{
    public float burstEnergy;

    public UnityEngine.Transform explosionObject;

    public rainscript()
    {
        // The test is strict, so a particle with exactly 10 energy is kept.
        burstEnergy = 10f;
    }

    public virtual void LateUpdate()
    {
        UnityEngine.Particle[] particle_00;
        UnityEngine.Particle[] particle_01;
        int[] hitindices;
        int index;
        int hit_00;
        int hit_01;
        int index_01;
        object coerceTmp_00;
        UnityEngine.Transform transformClone;
        particle_00 = particleEmitter.particles;
        coerceTmp_00 = particle_00;
        // Sized to the whole particle array so it can hold every kept index, even if none burst.
        hitindices = new int[Extensions.get_length(coerceTmp_00 == null ? (Array) null : (Array) coerceTmp_00)];
        hit_00 = 0;
        for (index = 0; index < particleEmitter.particleCount; ++index)
        {
            if (!(particle_00[index].energy <= burstEnergy))
            {
                particle_00[index].color = UnityEngine.Color.yellow;
                if ((bool)explosionObject)
                {
                    transformClone = null;
                    transformClone = (UnityEngine.Transform) UnityEngine.Object.Instantiate((UnityEngine.Object) explosionObject, particle_00[index].position, UnityEngine.Quaternion.identity);
                    transformClone.parent = transform;
                }
            }
            else
            {
                // Appends a kept index; e.g. keeping particles 0 and 2 gives hitindices {0, 2} and
                // hit_00 = 2.
                index_01 = hit_00;
                hit_01 = index_01 + 1;
                hitindices[index_01] = index;
                hit_00 = hit_01;
            }
        }
        particle_01 = new UnityEngine.Particle[hit_00];
        for (int index_011 = 0; index_011 < hit_00; ++index_011)
        {
            ref UnityEngine.Particle local = ref particle_01[index_011];
            local = particle_00[hitindices[index_011]];
        }
        particleEmitter.particles = particle_01;
    }

    public virtual void Main()
    {
    }
}
