/*
 * Swaps each child's transparent bumped-specular or diffuse shader for its cutout counterpart once
 * at start, so those decals render alpha-tested.
 */
using UnityEngine;

public class DecalsChangeShader : MonoBehaviour {

	private Shader shader;
	private Shader shader2;
	
	// Use this for initialization
	void Start () {
	
		shader = Shader.Find("Transparent/Cutout/Diffuse");
		shader2 = Shader.Find("Transparent/Cutout/Bumped Specular");
		
		foreach(Transform child in transform){
			
			// Every child needs a renderer; the comparison matches only the exact shader that
			// Shader.Find returns for that name.
			if( child.transform.renderer.material.shader == Shader.Find("Transparent/Bumped Specular"))
			{
				child.transform.renderer.material.shader = shader2;
			}
			if( child.transform.renderer.material.shader == Shader.Find("Transparent/Diffuse"))
			{
				child.transform.renderer.material.shader = shader;
			}
		}
	}
}
