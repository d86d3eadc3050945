/*
 * Runs a thrown flare's timed effect. InitializeEffects sets stunning, shows the halo, plays the
 * sound and starts two coroutines. While stunning is set, Update sends Stunned every frame to each
 * enemy-tagged collider within 1.5 units. One coroutine lowers the volume by 0.1 every 0.6 seconds
 * while the audio stays enabled. The other clears stunning after 6 seconds and shuts off the halo,
 * sound and particles.
 */
using UnityEngine;
using System.Collections;

public class ThrownBengalaEffect : MonoBehaviour {

	[SerializeField]
	private Behaviour halo;
	[SerializeField]
	private AudioSource audio;
	[SerializeField]
	private GameObject smokeParticles;
	[SerializeField]
	private GameObject sparksParticles;
	private bool stunning;

	// Use this for initialization
	void Start () {

	}
	
	void Update () {
		StunNearbyEnemies();
	}

	// throw bengala effects init
	public void InitializeEffects(){
		stunning = true;
		halo.enabled = true;
		audio.enabled = true;
		audio.Play();
		StartCoroutine (StopEffectsAfter (6.0f));
		StartCoroutine (DropBengalaVolumeEvery(0.6f));
	}

	private void StunNearbyEnemies(){
		if (stunning){
			Collider[] objects = Physics.OverlapSphere (this.transform.position, 1.5f);
			foreach (var obj in objects){
				if ("enemy" == obj.transform.tag){
					// RequireReceiver makes Unity log an error for an enemy-tagged object that has
					// no Stunned method. An enemy that stays in range receives the message again
					// on every frame.
					obj.gameObject.SendMessage("Stunned", SendMessageOptions.RequireReceiver);
				}
			}
		}
	}

	IEnumerator StopEffectsAfter(float seconds){
		yield return new WaitForSeconds (seconds);
		halo.enabled = false;
		stunning = false;
		DisableAudio ();
		DisableParticles ();
	}

	IEnumerator DropBengalaVolumeEvery(float seconds){
		yield return new WaitForSeconds (seconds);
		if (audio.enabled) {
			audio.volume -= 0.1f;
			// Each tick schedules the next tick only while the audio is enabled, so disabling the
			// audio ends the chain.
			StartCoroutine (DropBengalaVolumeEvery (seconds));
		}
	}

	private void DisableAudio(){
		audio.Stop ();
		audio.enabled = false;
	}

	private void DisableParticles(){
		sparksParticles.SetActive (false);
		smokeParticles.particleEmitter.emit = false;
	}
}
