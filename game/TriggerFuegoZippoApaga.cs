/*
 * After the player's first entry and delay, and while the zippo is the current tool, jolts the
 * flame's rotationX by growing random amounts for duracionEfecto seconds, then turns its light
 * off; the trigger stays active until duracion.
 */
using UnityEngine;

public class TriggerFuegoZippoApaga : Triggers {
	
	public float delay;
	
	private bool activado;
	
	private bool usado;
	
	[Tooltip ("Duracion del zippo sin poderse encender de nuevo")]
	public float duracion = 1;
	
	public float duracionEfecto = 1;
	
	public float fuerzaMin;
	
	public float fuerzaMax = 10.0f;
	
	private float tiempoActivado;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == "Player" ) {
			usado = true;
			activado = true;
			tiempoActivado = Time.time;
		}
	}
	
	void Update() {
		
		if ( Time.timeScale == 0 ) return;
		
		if ( !activado ) return;
		
		// This if has no braces, so the else below belongs to the inner time check, and both
		// branches run only while the zippo is held.
		if ( Camera.main.transform.parent.GetComponent<PlayerControls>().current == PlayerControls.Current.zippo )
		if ( Time.time > tiempoActivado + delay && Time.time < tiempoActivado + duracionEfecto + delay ) {
			float rand = Random.Range (fuerzaMin, fuerzaMax);
			// The force ramps with the elapsed fraction: halfway through the effect, a random draw
			// of 10 adds 5 this frame.
			GameObject.FindGameObjectWithTag("luz_zippo").transform.parent.GetComponent<fuegoZippo>().rotacionX += rand * (Time.time - tiempoActivado - delay) / duracionEfecto;
		
		} else if ( Time.time >= tiempoActivado + duracionEfecto + delay ) {
			GameObject.FindGameObjectWithTag("luz_zippo").transform.parent.GetComponent<fuegoZippo>().luzEncendida = false;
		}
		
		
		if ( Time.time > tiempoActivado + duracion + delay ) {
			activado = false;
		}
		
	}
	
}
