/*
 * Once, after the player enters and delay passes, blends the fog colour and density and the
 * ambient light toward set targets over duracion seconds. The ambient change also feeds the
 * Truenos component's ambientLightColor, and either part can be switched off.
 */
using UnityEngine;

public class TriggerFogAmbiente : Triggers {
	
	private bool usado;
	
	private bool activado;
	
	private float tiempoActivado;
	
	public bool cambiarFog = true;
	
	[HideIfNotSet("cambiarFog")]
	public Color colorFog = Color.black;
	
	public bool cambiarAmbient = true;
	
	[HideIfNotSet("cambiarAmbient")]
	public Color colorAmbient = Color.black;
	
	public float duracion = 1;
	
	public float fogDensity = 0.05f;
	
	public float delay = 1;
	
	void OnTriggerEnter( Collider other ) {
		if ( !usado && other.tag == "Player" ) {
			
			tiempoActivado = Time.time;
			activado = true;
			usado = true;
			
		}
	}
	
	void Update() {
		if ( !activado ) return;
		
		// With both changes off, activado stays set but nothing runs.
		if ( ( this.cambiarFog == false ) && ( this.cambiarAmbient == false ) )
			return;
		
		if ( this.tiempoActivado + delay > Time.time )
			return;
		
		// Each frame covers its share of what is left, so the targets are reached when duracion ends.
		float paso = Time.deltaTime / Mathf.Max( this.tiempoActivado + delay + duracion - Time.time, Time.deltaTime );
		
		// With 0.5 s left and 0.02 s frames, paso is 0.04; in the final frame the Max makes it 1,
		// so the lerps land exactly on the targets.
		if ( this.cambiarFog ) {
			RenderSettings.fogColor = Color.Lerp( RenderSettings.fogColor, this.colorFog, paso );
			RenderSettings.fogDensity = Mathf.Lerp ( RenderSettings.fogDensity, this.fogDensity, paso );
		}
		
		if ( this.cambiarAmbient ) {
			RenderSettings.ambientLight = Color.Lerp( RenderSettings.ambientLight, this.colorAmbient, paso );
			// Truenos receives a value one step further along, because it lerps from the
			// ambientLight already updated on the line above.
			GameObject.FindGameObjectWithTag("scripts").GetComponent<Truenos>().ambientLightColor = Color.Lerp( RenderSettings.ambientLight, this.colorAmbient, paso );
		}
				
		if ( Time.time > this.tiempoActivado + this.duracion + delay ) {
			activado = false;
		}
		
	}
	
}
