using System;

[Serializable]
public class grabadora_led : UnityEngine.MonoBehaviour
{
	public virtual void Update()
	{
		float LED = UnityEngine.Mathf.Sin(UnityEngine.Time.time * 5);
		UnityEngine.Shader grabadora_NoLED = UnityEngine.Shader.Find("Bumped Diffuse");
		UnityEngine.Shader grabadora_LED = UnityEngine.Shader.Find("Self-Illumin/Bumped Diffuse");
		if (LED >= 0) this.renderer.materials[1].shader = grabadora_LED;
		else this.renderer.materials[1].shader = grabadora_NoLED;
	}
}
