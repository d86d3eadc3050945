/*
 * After the player's first entry and delay, flickers the flashlight by setting
 * PlayerControls.intensidadLinterna to random values under a falling ceiling, then restores 1
 * after tiempoAcabarEfecto.
 */
using UnityEngine;

public class TriggerLinternaFalla : Triggers {
	
	public float delay;
	
	private float tiempoEmpezado;
	
	private bool activado;
	
	private bool usado;
	
	public float tiempoAcabarEfecto = 1;
	
	public float tiempoApagandose = 4;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == "Player" ) {
			usado = true;
			activado = true;
			tiempoEmpezado = Time.time;
		}
	}
	
	void Update() {
		
		if ( Time.timeScale == 0 ) return;
		
		if ( Time.time < tiempoEmpezado + delay ) return;
		
		if ( activado ) {
			// The ceiling drops linearly from 1 to 0 over tiempoApagandose: with 4 s, a is 0.75
			// after 1 s. With the defaults, the effect ends at 1 s, long before the ceiling
			// reaches 0.
			float a =  1 - ( (Time.time - tiempoEmpezado - delay) / tiempoApagandose );
			
			Camera.main.transform.parent.GetComponent<PlayerControls>().intensidadLinterna = Random.Range (0, a);
			
			if ( Time.time > tiempoEmpezado + tiempoAcabarEfecto + delay ) {
				Camera.main.transform.parent.GetComponent<PlayerControls>().intensidadLinterna = 1;
				activado = false;
			}
		}
		
	}
	
}
