using UnityEngine;
using System.Collections.Generic;

public class Receta : MonoBehaviour {
	
	public List<CraftRequirement> craftRequirements = new List<CraftRequirement>();
	
	public Item itemToAddInInventory;
	
	// Cantidad que obtienes de la receta
	public int quantity = 1;
	

	//con este audio puesto en tu script puedes hacer que cuando lo pickeen se haga el sonido, por ejemplo la llave ams que es chungui chungui.
	//por defecto no es necesario ponerlo
	public AudioClip audioPick;
	public virtual AudioClip GetAudioPick(){
		return audioPick;
	}
	

    //Define la siguiente posición del sharder y el siguiente dibujo del elemento a recolectar
	private float posicion;
    public float grosorEfectoMaterial = 20;
	
	void Update(){
		if (GetComponent<Renderer>()==null) return;
		if (!GetComponent<Renderer>().isVisible) return;
		if (GetComponent<Renderer>().material.shader != Shader.Find("Custom/ddUVOffsetRegion")) return;
		
        if (posicion > 400){

            posicion = -grosorEfectoMaterial;

        }
		
        posicion += Time.deltaTime * 200;

        if (posicion < 120){

            GetComponent<Renderer>().material.SetFloat("_DisplayRegion",0.5f-posicion/200);
            GetComponent<Renderer>().material.SetFloat("_RectMinY", posicion);
            GetComponent<Renderer>().material.SetFloat("_RectMaxY", posicion + grosorEfectoMaterial);

            Transform[] childObjects = GetComponentsInChildren<Transform>();
            foreach (Transform obj in childObjects){

                if (obj.name == "Zippo_tapa"){

                    obj.GetComponent<Renderer>().material.SetFloat("_DisplayRegion", 0.5f - posicion / 200);
                    obj.GetComponent<Renderer>().material.SetFloat("_RectMinY", posicion);
                    obj.GetComponent<Renderer>().material.SetFloat("_RectMaxY", posicion + grosorEfectoMaterial);
                    break;

                }
            }
        }
		
	}
	
	//Parche para que por algun extraño motivo al cambiar de nivel en el editor el parámetro _DisplayRegion queda afectado.
	void OnApplicationQuit() {
		
		if (GetComponent<Renderer>()==null) return;
		
		if (GetComponent<Renderer>().material.shader != Shader.Find("Custom/ddUVOffsetRegion")) return;
		
		
		
		GetComponent<Renderer>().material.SetFloat("_DisplayRegion",0);
		GetComponent<Renderer>().material.SetFloat("_RectMinY",0);
		GetComponent<Renderer>().material.SetFloat("_RectMaxY",0);

	}
}
