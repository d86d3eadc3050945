/*
 * Sets the entering tagged object's CharacterMotor velocity to direccion; unless reutilizable is
 * set, only the first entry counts.
 */
using UnityEngine;

public class TriggerEmpujar : Triggers {
	
	private bool usado;
	
	public Vector3 direccion;
	
	public string tag = "Player";
	
	public bool reutilizable;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == tag ) {
			if ( !reutilizable )
				usado = true;
			
			// Needs a CharacterMotor on the entering collider's object.
			other.GetComponent<CharacterMotor>().SetVelocity( direccion );
		}
	}
	
}
