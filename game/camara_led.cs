/*
 * Blinks the LED on a sine of time and turns the camera object smoothly toward the main camera's
 * parent.
 */
using UnityEngine;

public class camara_led : MonoBehaviour {
	
	public GameObject led;
	public GameObject camara;
	public float velocidadLed = 5f;
	public float velocidadRotacionCamara = 1f;
	
	
	void Update () {
	
		// With velocidadLed 5, one on-off cycle lasts 2π/5 ≈ 1.26 seconds, with the LED on for
		// half of it.
		float seno = Mathf.Sin( Time.time * velocidadLed );
		
		if (seno >= 0)
		{
			led.SetActive(true);
		}
		else {
			led.SetActive(false);
		}
		
		
		Quaternion rotacion = Quaternion.LookRotation(Camera.main.transform.parent.position-camara.transform.position);
		camara.transform.rotation = Quaternion.Lerp(camara.transform.rotation, rotacion, Time.deltaTime*velocidadRotacionCamara);
	}
}
