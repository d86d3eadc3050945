/*
 * At start, swaps in the Spanish main texture when Spanish is the chosen language.
 */
using UnityEngine;

public class DecalsIdioma : MonoBehaviour {

	public Texture2D espanol;
	
	// Use this for initialization
	void Start () {
		
		if(Language.Instance.lang == Language.ChoosenLanguage.es){
			transform.renderer.material.SetTexture("_MainTex", espanol);
		}
	}
}
