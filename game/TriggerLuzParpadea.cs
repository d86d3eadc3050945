/*
 * After the player's first entry and delay, flickers a light for duracion seconds. Each frame it
 * picks a random intensity between two curves over normalized time and uses the same value as the
 * grey colour of one material slot, which is switched to the Self-Illumin/Diffuse shader.
 */
using UnityEngine;

public class TriggerLuzParpadea : Triggers {
	
	private bool usado;
	
	private bool activado;
	
	public float duracion = 1;
	
	public GameObject luz;
	
	public AnimationCurve curvaMax;
	public AnimationCurve curvaMin;
	
	private float tiempoActivado;
	
	public float delay = 1;
	
	public GameObject objetoCambiarMaterial;
	public int cluster;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == "Player" ) {
			
			tiempoActivado = Time.time;
			activado = true;
			usado = true;
		}
	}
	
	void Update() {
		
		if ( Time.timeScale == 0 ) return;
		
		if ( this.tiempoActivado + delay > Time.time )
			return;
		
		if ( activado ) {
			// cluster indexes the renderer's material slots, and the shader is reassigned on every
			// active frame.
			objetoCambiarMaterial.renderer.materials[cluster].shader = Shader.Find("Self-Illumin/Diffuse");
			// Both curves read the normalized time, 0 at start and 1 after duracion; at 0.5 with
			// min 0.2 and max 0.8, the value falls between those two.
			float rand = Random.Range( curvaMin.Evaluate((Time.time - tiempoActivado - delay) / duracion), curvaMax.Evaluate ((Time.time - tiempoActivado - delay) / duracion));
			luz.GetComponent<Light>().intensity = rand;
			objetoCambiarMaterial.renderer.materials[cluster].color = new Color(rand, rand, rand);
		}
		
		// When the flicker stops, the light and the material keep their last values.
		if ( Time.time > tiempoActivado + duracion + delay ) {
			activado = false;
			}
		
	}
	
}
