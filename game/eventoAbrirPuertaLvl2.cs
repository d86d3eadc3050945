/*
 * Runs a scripted door scene. Activar parents the player to this object's parent, shows the doctor
 * and the trigger, and takes away movement, field-of-view control and the crosshair. While the
 * scene is active, Update steers the player to a fixed spot and narrows the field of view. After
 * tiempoFOW seconds the view widens again. After tiempoAbrirPuerta seconds control is restored,
 * both doors under the parent open and both event components are destroyed.
 */
using UnityEngine;

public class eventoAbrirPuertaLvl2 : MonoBehaviour {
	bool activado = false;
	public GameObject medico;
	public GameObject trigger;
	float tiempo;
	bool recuperarFOW = false;
	public float tiempoFOW=5;
	public float tiempoAbrirPuerta = 5.5f;
	
	public void Activar() {
		activado = true;
		GameObject.FindGameObjectWithTag("Player").transform.parent = transform.parent;
		medico.SetActive(true);
		Camera.main.transform.parent.GetComponent<CharacterMotor>().canControl = false;
		Camera.main.transform.parent.GetComponent<PlayerControls>().FOWCambiar = false;
		Camera.main.GetComponent<Crosshair>().mostrarCrosshair = false;
		trigger.SetActive(true);
		tiempo = Time.time;
	}
	
	void Update() {
		// Returning while time is stopped keeps the per-frame field-of-view and movement steps
		// from running during a pause.
		if(Time.timeScale == 0) return;
		
		// Widens the view 4 degrees per frame, starting from the 12-degree floor. For example, 12
		// reaches 52 after ten frames, and the below-50 check then stops it.
		if(recuperarFOW && Camera.main.fieldOfView >=12 && Camera.main.fieldOfView<50)
			Camera.main.fieldOfView+=4;
		
		if(activado) {
			if(tiempo + tiempoFOW < Time.time)
				recuperarFOW = true;
			if(tiempo + tiempoAbrirPuerta < Time.time) {
				activado = false;
				Camera.main.transform.parent.GetComponent<CharacterMotor>().canControl = true;
				Camera.main.transform.parent.GetComponent<PlayerControls>().FOWCambiar = true;
				GameObject.FindGameObjectWithTag("Player").transform.parent = null;
				Camera.main.GetComponent<Crosshair>().mostrarCrosshair = true;
				// Indexes 0 and 1 assume there are at least two PuertaVieja and two
				// eventoAbrirPuertaLvl2 components under the parent.
				transform.parent.GetComponentsInChildren<PuertaVieja>()[0].Interact(true,2.2f);
				transform.parent.GetComponentsInChildren<PuertaVieja>()[1].Interact(true,2.2f);
				Destroy(transform.parent.GetComponentsInChildren<eventoAbrirPuertaLvl2>()[0]);
				Destroy(transform.parent.GetComponentsInChildren<eventoAbrirPuertaLvl2>()[1]);
			}
			
			// Steers the player toward local x of about ±0.5 with moves of 0.02 units per frame.
			// No move is made in the bands 0.49 to 0.52 and -0.52 to -0.49.
			if(Camera.main.transform.parent.localPosition.x<=0 && Camera.main.transform.parent.localPosition.x>-0.49f)
				Camera.main.transform.parent.GetComponent<CharacterController>().Move(Vector3.forward / 50);
			else if(Camera.main.transform.parent.localPosition.x<=0 && Camera.main.transform.parent.localPosition.x<-0.52f)
				Camera.main.transform.parent.GetComponent<CharacterController>().Move(-Vector3.forward / 50);
			else if(Camera.main.transform.parent.localPosition.x>0 && Camera.main.transform.parent.localPosition.x<0.49f)
				Camera.main.transform.parent.GetComponent<CharacterController>().Move(-Vector3.forward / 50);
			else if(Camera.main.transform.parent.localPosition.x>0 && Camera.main.transform.parent.localPosition.x>0.52f)
				Camera.main.transform.parent.GetComponent<CharacterController>().Move(Vector3.forward / 50);
			
			// Once local z is at most 0.6, the field of view narrows by one degree per frame down
			// to 12.
			if(Camera.main.transform.parent.localPosition.z>0.6f)
				Camera.main.transform.parent.GetComponent<CharacterController>().Move(Vector3.left / 50);
			else if(Camera.main.fieldOfView >12 && Camera.main.fieldOfView<=50) Camera.main.fieldOfView--;
		}
	}
}
