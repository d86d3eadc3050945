/*
 * Holds the list of recipes the player has collected. The list is created in Awake, so it must not
 * be used before then. It can optionally show a localized pickup message.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecetasContainer : MonoBehaviour {

	private List<Receta> recetas;
	
	void Awake() {
		recetas = new List<Receta>();
	}
	
	public void AddReceta(Receta recetaToAdd, bool showTextItem) {
		
   		recetas.Add(recetaToAdd);
		if(showTextItem){
		
		// Each pickup adds a new ShowText component to the main camera, stamped with the current
		// time.
		ShowText mostrarRecetaCogida = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ShowText>();
	mostrarRecetaCogida.title=Language.Instance.Func("conf", "Recogido receta");
					mostrarRecetaCogida.timeAppear=Time.time;
					
		}
	}
	
	public List<Receta> GetAllRecetas() {
		return recetas;
	}
	
	public void RemoveReceta(Receta recetaToRemove) {
		recetas.Remove(recetaToRemove);
	}
}
