/*
 * Forces the player to crouch when the player enters the trigger, and on the first entry silences
 * the objects found as Gramola, Disco and Manetilla. In automatic mode it turns Agacharse on after
 * delay, holds it for duracion seconds and then goes spent. Otherwise it sets estirado until 0.2
 * seconds after entry and re-arms on a later entry.
 */
using UnityEngine;

public class triggerAgacharse : Triggers {
	
	private float timeEnter;
	private bool activated;
	public bool estirarse = true;
	private bool gastado;
	
	public bool agacharseAutomaticamente;
	[HideIfNotSet("agacharseAutomaticamente")]
	public float delay;
	[HideIfNotSet("agacharseAutomaticamente")]
	public float duracion = 1f;
	
	public bool gramolaActivada = true;
	
	void OnTriggerEnter(Collider other) {
		
		if(gastado){
			return;
		}
		if(agacharseAutomaticamente && activated){
			return;
		}
		if (other.tag == "Player") {
			if(agacharseAutomaticamente){
				timeEnter = Time.time;
			}else{
				timeEnter = (Time.time + 0.2f);
			}
			activated = true;
			if(gramolaActivada){
				GameObject.Find("Gramola").audio.enabled = false;
				GameObject.Find("Disco").GetComponent<RotatingSubProp>().enabled = false;
				GameObject.Find("Manetilla").GetComponent<RotatingSubProp>().enabled = false;
				gramolaActivada = false;
			}
		}	
	}
	
	void Update(){
		
		if(gastado){
			return;
		}
		
		
		if(agacharseAutomaticamente){
			if(Time.time < timeEnter + delay){return;}
			// With delay 1 and duracion 1, the crouch is held from 1 to 2 seconds after entry.
			if(activated && Time.time < timeEnter + duracion + delay){
				if(estirarse){
					GameObject.FindGameObjectWithTag("Player").GetComponent<Agacharse>().estirado = true;
				}
				Camera.main.transform.parent.GetComponent<Agacharse>().activated = true;
			}
			
			if(activated && Time.time > timeEnter + duracion + delay){
				Camera.main.transform.parent.GetComponent<Agacharse>().activated = false;
				gastado = true;
			}
		}else{
			if(activated){
				GameObject.FindGameObjectWithTag("Player").GetComponent<Agacharse>().estirado = true;
			}
			
			if(activated && Time.time > timeEnter){
				// Pushing timeEnter to infinity keeps this time test false until the next entry
				// resets it.
				timeEnter = float.PositiveInfinity;
				activated = false;
			}
		}
	}
}
