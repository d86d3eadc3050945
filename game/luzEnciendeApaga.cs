/*
 * Sets the light's intensity to 0.1 plus a phase-shifted sine of time, capped at limit (0.3 by
 * default).
 */
using UnityEngine;

public class luzEnciendeApaga : MonoBehaviour {
	
	
	public float delay;
	public float velocidad;
	private float intensity;
	public float limit = 0.3f;
	
	void Update () {
		intensity = 0.1f + Mathf.Sin( Time.time * velocidad + delay );
		
		if(intensity > limit){
			light.intensity = limit;
		}
		else{
			light.intensity = intensity;
		}
		
	}
}
