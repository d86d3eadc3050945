/*
 * When an object with the configured tag enters, this object's parent rigidbody is released to
 * fall; this happens once. Optional particles then run between two times measured from that entry.
 * They are emitted one per frame from a legacy emitter, or the particle object is simply enabled.
 */
using UnityEngine;

[System.Serializable]
public class onTriggerCae_variables {
	public bool activar;
	public GameObject particulas;
	public float retardoActivar;
	public float tiempoActivo;
}

public class onTriggerCae : Triggers {
	public onTriggerCae_variables particulas;
	public string tag = "Player";
	bool usado;
	
	void Awake() {
		// A particle object without an emitter stays hidden until its time window begins.
		if(particulas.activar && particulas.particulas.particleEmitter==null)
			particulas.particulas.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other) {
		if(!usado) {
			if(other.tag == tag) {
				try{
					transform.parent.rigidbody.useGravity = true;
					transform.parent.rigidbody.isKinematic = false;
					usado = true;
					if(particulas.activar) {
						// Turns the two relative delays into absolute times: entering at 30 s with
						// values 1 and 3 gives particles from 31 s to 33 s.
						particulas.retardoActivar += Time.time;
						particulas.tiempoActivo += Time.time;
					}
				} catch { Debug.LogError("El objeto " + gameObject.name + " esta emparentado con un objeto que no tiene rigidbody", transform); }
			}
		}
	}
	
	void Update() {
		if(usado && particulas.activar && Time.time > particulas.retardoActivar && Time.time < particulas.tiempoActivo) {
			if(particulas.particulas.particleEmitter!=null)
				particulas.particulas.particleEmitter.Emit(1);
			else particulas.particulas.SetActive(true);
		}
	}
}
