/*
 * Unlocks the assigned PuertaVieja door when the specific objeto enters the trigger, not any
 * collider.
 */
using UnityEngine;

public class TriggerDesbloquearPuerta : Triggers {
	
	public GameObject puerta;
	
	public GameObject objeto;
	
	void OnTriggerEnter( Collider other ) {
		if ( other.gameObject == this.objeto ) {
			puerta.GetComponent<PuertaVieja>().locked = false;
		}
	}
	
}
