/*
 * On the player's first entry and after delay, moves objetoAfectado in world space along
 * velocidad, scaled by a curve over elapsed time, until about desplazarDistancia is covered; then
 * it can deactivate the object and re-arm.
 */
using UnityEngine;

public class TriggerDesplazarYDesaparecer : Triggers {
	
	private bool usado;
	
	public GameObject objetoAfectado;
	
	public Vector3 velocidad;
	
	public float desplazarDistancia = 10f;
	
	private float desplazamiento;
	
	private bool desplazando;
	
	public bool destruirAlAcabar;
	
	public bool reutilizable;
	
	public float delay;
	
	private float inicio;
	
	public AnimationCurve curvaVelocidad = new AnimationCurve (
		new Keyframe(0, 0),
		new Keyframe(1, 1)
	);
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == "Player" ) {
			desplazando = true;
			usado = true;
			inicio = Time.time + delay;
		}
	}
	
	void Update() {
		if ( this.desplazando && Time.time > inicio ) {
			if ( this.desplazamiento + 0.01f < desplazarDistancia ) {
				// Distance is tallied from the same curve-scaled speed as the translation:
				// velocidad (0,0,2) with a curve value of 1 adds 2 per second, so 10 units take
				// about 5 seconds.
				desplazamiento += Time.deltaTime * velocidad.magnitude * curvaVelocidad.Evaluate(Time.time - inicio);
				objetoAfectado.transform.Translate (Time.deltaTime * velocidad * curvaVelocidad.Evaluate(Time.time - inicio), Space.World);
			} else {
				if ( destruirAlAcabar ) {
					this.objetoAfectado.gameObject.SetActive( false );
				}
				// Resetting clears usado so the next entry starts again from zero; without
				// reutilizable, every later frame lands in this branch again.
				if ( this.reutilizable ) {
					this.usado = false;
					this.desplazando = false;
					this.desplazamiento = 0;
				}
			}
		}
		
	}
	
}
