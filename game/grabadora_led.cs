/*
 * Blinks the renderer's second material by switching it between self-illuminated and plain bumped
 * diffuse shaders as time passes.
 */
using System;
using UnityEngine;

[Serializable]
public class grabadora_led : MonoBehaviour
{
	public virtual void Update()
	{
		// Sine of time times 5 has a period of about 1.26 s, so the light stays on or off for
		// about 0.63 s at a time.
		float LED = Mathf.Sin(Time.time * 5);
		Shader grabadora_NoLED = Shader.Find("Bumped Diffuse");
		Shader grabadora_LED = Shader.Find("Self-Illumin/Bumped Diffuse");
		if (LED >= 0) renderer.materials[1].shader = grabadora_LED;
		else renderer.materials[1].shader = grabadora_NoLED;
	}
}
