/*
 * Shows or hides objeto when the player enters. Aparecer and Desaparecer act once, after 0.1 s
 * plus delay. AparecerDentro shows it on every entry and hides it about 0.1 s later.
 */
using UnityEngine;

public class TriggerAparecerDesaparecer : Triggers {

	private bool activado;
	public Accion accion = Accion.AparecerDentro;
	public GameObject objeto;
	private float tiempoDentro;
	public float delay;
	private bool usado;
	private bool acabado;

	void OnTriggerEnter (Collider other){
		if(usado && accion != Accion.AparecerDentro)
			return;

		if(other.tag == "Player"){
			if(accion == Accion.AparecerDentro){
				objeto.SetActive(true);
				tiempoDentro = Time.time + 0.1f;
			}else{
				tiempoDentro = Time.time + 0.1f + delay;
			}
			// delay becomes an absolute time here; Update compares it against Time.time.
			delay += Time.time;
			usado = true;
			activado = true;
		}
	}

	void Update () {
		if(acabado)
			return;

		if(!activado)
			return;

		if(Time.time < delay && accion != Accion.AparecerDentro)
				return;

		if(Time.time > tiempoDentro){
			if(accion == Accion.Desaparecer){
				objeto.SetActive(false);
			}else if(accion == Accion.Aparecer){
				objeto.SetActive(true);
			}
			if(accion == Accion.AparecerDentro){
				objeto.SetActive(false);
			}else{
				acabado = true;
			}
			activado = false;
		}
	}

	public enum Accion{
		Aparecer,
		Desaparecer,
		AparecerDentro
	}
	
}
