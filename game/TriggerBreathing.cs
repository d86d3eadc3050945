/*
 * Once per trigger, after a delay from a tagged object's entry, eases the main camera's Breathing
 * value toward cantidad for duracion seconds; the flag picks cansancio or respiracion.
 */
using UnityEngine;

public class TriggerBreathing : Triggers {
	
	public float delay;
	
	private bool activado;
	
	private bool usado;
	
	public string tag = "Player";
	
	public float cantidad = 100;
	
	public float duracion = 0.1f;
	
	private float tiempoActivado;
	
	public bool cansancio;
	
	void Awake() {
		// Both inspector values are raised by one at start, so a duracion of 0.1 acts as 1.1
		// seconds and a cantidad of 100 acts as 101.
		cantidad += 1;
		duracion += 1;
	}
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == tag ) {
			
			usado = true;
			activado = true;
			tiempoActivado = Time.time;
		}
	}
	
	void Update() {
		
		if ( ( activado && Time.time > this.tiempoActivado + delay ) ) {
			
			if ( cansancio )
				GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent<Breathing>().cansancio = Mathf.Lerp( GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent<Breathing>().cansancio, cantidad, Time.deltaTime / duracion );
			else
				GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent<Breathing>().respiracion = Mathf.Lerp( GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent<Breathing>().respiracion, cantidad, Time.deltaTime / duracion );
		}
		
		if ( Time.time > this.tiempoActivado + duracion + delay ) {
			
			activado = false;
			
		}
	}
	
}
