/*
 * Releases this object when a heavy enough body hits it fast enough. It becomes non-kinematic, is
 * pushed along the impact velocity, may become draggable, and removes this component so the effect
 * happens only once.
 */
using UnityEngine;

public class onHitCae : Triggers {
	public bool seTransformaEnCogible;
	public float fuerzaNecesaria = 10;
	public float masaNecesaria = 0.5f;
	public float fuerzaEmpuje = 20;
	
	void OnCollisionEnter(Collision other) {
		if(other.relativeVelocity.magnitude>=fuerzaNecesaria && other.rigidbody.mass>=masaNecesaria) {
			transform.rigidbody.isKinematic = false;
			transform.rigidbody.AddForce(other.relativeVelocity * fuerzaEmpuje);
			if(seTransformaEnCogible)
				transform.tag = "draggable";
			Destroy(transform.GetComponent<onHitCae>());
		}
	}
}
