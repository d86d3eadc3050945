/*
 * After a delay from the player's first entry, lowers the object's shader _SliceAmount from 1
 * toward 1 - maximoIntegracion over tiempoIntegracion seconds, then stops.
 */
using UnityEngine;

public class TriggerEfectoIntegrar : Triggers {
	
	private bool usado;
	
	private bool activado;
	
	public float delay;
	
	public GameObject objeto;
	
	private float integrado = 1;
	
	public float tiempoIntegracion = 1;
	
	[Range (0,1)]
	public float maximoIntegracion = 1;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.transform.tag == "Player" ) {
			usado = true;
			activado = true;
			delay += Time.time;
		}
	}
	
	void Update() {
		if ( this.activado && Time.time > delay ) {
			// With maximoIntegracion 0.6, the value stops at 0.4 or below, because the last step
			// can pass the limit by one frame's share.
			if ( this.integrado > (1 - maximoIntegracion)  ) {
				this.integrado -= Time.deltaTime / tiempoIntegracion;
				objeto.renderer.material.SetFloat("_SliceAmount", integrado);
			} else {
				this.activado = false;
			}
		}
	}
	
}
