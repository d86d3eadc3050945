/*
 * Plays an impact sound when the body hits something faster than 0.5 and alerts nearby enemies.
 * OnCollisionEnter reuses or adds an AudioSource, scales its volume by impact speed and randomizes
 * pitch. GetEnemiesNearSound then uses that volume to size the sphere it searches, and
 * SoundDetected is sent to each object tagged "enemy" in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RigidbodyCollision : MonoBehaviour 
{
    public AudioClip snd;
    AudioSource collisionSource;
    [Range(-3,5)] public float pitch;
    [Range(0,2)] public float volume = 1.0f;
    public float minDistance = 1.0f;
    public float soundEnemyDistance = 10.0f;
    
    void OnCollisionEnter(Collision other) 
    {
	    if (other.relativeVelocity.magnitude > 0.5f)
	    {
		    if (GetComponent<AudioSource>() == null)
		    {
			    collisionSource = gameObject.AddComponent<AudioSource>();
                collisionSource.playOnAwake = false;
                collisionSource.clip = snd;
                collisionSource.dopplerLevel = 0;
                collisionSource.minDistance = minDistance;
                collisionSource.maxDistance = minDistance + 2.0f;
                collisionSource.priority = 10;
		    }
		    else
			    collisionSource = GetComponent<AudioSource>();
		    
		    if (collisionSource != null)
		    {
			    // Volume grows with impact speed: at speed 10 and volume 1 it is 10 / 20 * 1 =
			    // 0.5.
			    collisionSource.volume = other.relativeVelocity.magnitude / 20 * volume;
			    collisionSource.pitch = Random.Range(1f, 1.5f) + pitch;
			    
			    audio.PlayOneShot (snd);
			    foreach (GameObject enemy in GetEnemiesNearSound(transform.position))
				    enemy.SendMessage("SoundDetected", transform.position, SendMessageOptions.DontRequireReceiver);
		    }
	    }	
    }

    List<GameObject> GetEnemiesNearSound(Vector3 sphereCenter)
    {
	    List<GameObject> enemysNear = new List<GameObject>();
	    // Reads collisionSource, so it must run after OnCollisionEnter assigns it; a source volume
	    // of 0.5 with soundEnemyDistance 10 gives a radius of 5.
	    float distanceCheck = collisionSource.volume * soundEnemyDistance;
	    Collider[] hitColliders = Physics.OverlapSphere(sphereCenter, distanceCheck);
	    foreach (Collider col in hitColliders)
	    {
		    // One entry per matching collider, so an enemy with several colliders in range is
		    // messaged more than once.
		    if ("enemy" == col.transform.tag) enemysNear.Add(col.transform.gameObject);
	    }
	    return enemysNear;
    }
}
