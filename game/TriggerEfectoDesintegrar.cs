/*
 * After a delay from the player's first entry, raises the object's shader _SliceAmount from 0 to 1
 * over tiempoDesintegracion seconds, then deactivates the object.
 */
using UnityEngine;

public class TriggerEfectoDesintegrar : Triggers {
	
	private bool usado;
	
	private bool activado;
	
	public float delay;
	
	public GameObject objeto;
	
	public float tiempoDesintegracion = 1;
	
	private float desintegrado = 0;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.transform.tag == "Player" ) {
			usado = true;
			activado = true;
			// Turns the relative delay into an absolute start time.
			delay += Time.time;
		}
	}
	
	void Update() {
		if ( this.activado && Time.time > delay ) {
			if ( this.desintegrado < 1 ) {
				// With tiempoDesintegracion 2 the amount grows by 0.5 per second.
				this.desintegrado += Time.deltaTime / tiempoDesintegracion;
				objeto.renderer.material.SetFloat("_SliceAmount", desintegrado);
			} else {
				this.objeto.SetActive( false );
				this.activado = false;
			}
		}	
	}
	
}
