/*
 * Flickers the light by alternating, frame by frame, between two random intensity ranges, so
 * consecutive frames always draw from different ranges.
 */
using UnityEngine;

public class luzFluorescente : MonoBehaviour {
	
	private bool state;
	
	
	public float minIntensity1 = 2.075f;
	public float maxIntensity1 = 2.01f;
	
	public float minIntensity2 = 2f;
	public float maxIntensity2 = 2.025f;
	
	void Update () {
		
		Light luz = GetComponent<Light>();
		
		
		if (state)
		{
			luz.intensity = Random.Range(minIntensity1,maxIntensity1);
			state = !state;
		}
		else {
			luz.intensity = Random.Range(minIntensity2,maxIntensity2);
			state = !state;
		}
		
		
	}
}
