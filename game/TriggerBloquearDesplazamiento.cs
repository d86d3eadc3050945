/*
 * Slows the player once, on the player's first entry: after a delay it lowers the CharacterMotor's
 * velocidadTotal each frame, then sets it back to 1 when the active time ends.
 */
using UnityEngine;

public class TriggerBloquearDesplazamiento : Triggers {
	
	public float delay;
	
	private bool activado;
	
	private bool usado;
	
	public float tiempoActivado = 1;
	
	public float tiempoReduciendoVelocidad = 1;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == "Player" ) {
			usado = true;
			activado = true;
			// Both times become absolute here, counted from entry, so tiempoActivado does not
			// include delay.
			delay += Time.time;
			tiempoActivado += Time.time;
		}
	}
	
	void Update() {
		if ( Time.time < delay )return;
		if ( !usado )return;
		
		if ( activado )
			Camera.main.transform.parent.GetComponent<CharacterMotor>().movement.velocidadTotal -= Time.deltaTime / tiempoReduciendoVelocidad;
			
		if ( activado && Time.time > tiempoActivado ) {
			
			Camera.main.transform.parent.GetComponent<CharacterMotor>().movement.velocidadTotal = 1;
			activado = false;
		}
	}
	
}
