/*
 * On the first hit with AbrirPuerta selected, unlocks and opens the linked door; later hits are
 * ignored.
 */
using UnityEngine;

public class onHitActivarBoton : Triggers
{
	public enum Accion{Nada,AbrirPuerta}
	public GameObject objeto;
	public Accion accion;
	bool activado = false;

	void OnCollisionEnter(Collision other)
	{
		if(!activado) // Control (no interactua dos ves)
		if(accion == Accion.AbrirPuerta) // Abrir Puerta
		{
			objeto.GetComponent<PuertaVieja>().locked = false;
			objeto.GetComponent<PuertaVieja>().Interact(true,2.2f);
			activado = true;
		}
	}
}
