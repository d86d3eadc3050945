/*
 * After the player's first entry and delay, fades out the event AudioSource of the linked
 * TriggerMusic at one volume unit per second, then stops it.
 */
using UnityEngine;

public class TriggerMusicParar : Triggers {
	
	public float delay;
	
	private bool activado;
	
	private bool usado;
	
	public GameObject triggerMusic;
	
	public float tiempoReduciendoVelocidad = 1;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == "Player" ) {
			usado = true;
			activado = true;
			delay += Time.time;
		}
	}
	
	void Update() {
		if ( Time.time < delay )return;
		if ( !usado )return;
		
		// Nothing happens until that trigger's event source exists; activado stays set, so the
		// fade starts whenever the source appears.
		if ( activado && triggerMusic.GetComponent<TriggerMusic>().audiosource != null ) {
			if ( triggerMusic.GetComponent<TriggerMusic>().audiosource.volume > 0 )
				triggerMusic.GetComponent<TriggerMusic>().audiosource.volume -= Time.deltaTime;
			else {
				triggerMusic.GetComponent<TriggerMusic>().audiosource.Stop();
				activado = false;
			}
		}
	}
	
}
