/*
 * While activado is set, emits smoke every frame, grows radio toward radioMax and adds a GlobalFog
 * to the main camera, configuring it the first frame it is missing. Later frames set fog height
 * from radio and the camera parent's distance. An intensity value, indice, then rises or falls,
 * driving camera vignetting and motion blur and, at its cap, player damage.
 */
using UnityEngine;

public class Humo : MonoBehaviour {
	public bool activado;
	public Shader shader;
	private float radio;
	public float radioMax=20;
	[HideInInspector]
	public float indice;
	
	void Update () {
	
		if(activado)
		{
		transform.particleSystem.Emit(2);
		
		// radio grows one unit per second, so reaching the default radioMax of 20 takes about 20
		// seconds.
		if(radio<radioMax)radio+=Time.deltaTime;
		if(Camera.main.transform.GetComponent<GlobalFog>()==null)
		{
			Camera.main.gameObject.AddComponent("GlobalFog");
			Camera.main.transform.GetComponent<GlobalFog>().globalFogColor=new Color32(134,161,80,255);
			Camera.main.transform.GetComponent<GlobalFog>().fogShader=shader;
			Camera.main.transform.GetComponent<GlobalFog>().startDistance=0;
			Camera.main.transform.GetComponent<GlobalFog>().globalDensity=0.8f;
			Camera.main.transform.GetComponent<GlobalFog>().heightScale=0f;
			Camera.main.transform.GetComponent<GlobalFog>().height=-6;
			
			
		}else{
			// Simplifies to radio minus distance, clamped to 0..10: with the camera parent 4 units
			// away and radio 7 this gives 3, so fog thickens as the camera goes deeper inside.
			Camera.main.transform.GetComponent<GlobalFog>().heightScale=Mathf.Clamp((10-Vector3.Distance(transform.position,Camera.main.transform.parent.position))+radio-10,0,10);
			if(!Camera.main.transform.GetComponent<mascaraGas>().mostrarGUI)
			Camera.main.transform.GetComponent<GlobalFog>().globalDensity=0.8f;
			else
			Camera.main.transform.GetComponent<GlobalFog>().globalDensity=0.1f;
		}
		
		// Effects build only when the camera parent is at least 5 units inside radio and
		// mostrarGUI is false.
		if(Camera.main.transform.GetComponent<GlobalFog>().heightScale>=5 && !Camera.main.transform.GetComponent<mascaraGas>().mostrarGUI)incrementar();
		else decrementar();
		}else{
			radio=0;
			decrementar();
		}
	}
	
	void incrementar()
	{
		if(indice<20)
		{
			// At 5 per second indice reaches 20 in about 4 seconds, where blurAmount is 2.
			indice+=Time.deltaTime*5;
			// Set the chromatic aberration
			Camera.main.GetComponent<Vignetting>().chromaticAberration2=indice;
	
			// Turn on motion blur
			Camera.main.GetComponent<MotionBlur>().enabled=true;
			// Set the blur amount
			Camera.main.GetComponent<MotionBlur>().blurAmount=indice/10;
		}
		else
			Camera.main.GetComponent<Player>().Damage(1,Vector3.up*2,0,true);
	}
	
	void decrementar()
	{
		if(indice>0)
		{
			indice-=Time.deltaTime*5;
			// Set the chromatic aberration
			Camera.main.GetComponent<Vignetting>().chromaticAberration2=indice;
	
			// Turn on motion blur
			Camera.main.GetComponent<MotionBlur>().enabled=true;
			// Set the blur amount
			Camera.main.GetComponent<MotionBlur>().blurAmount=indice/10;
		}
		else{
			indice=0;
			// Set the chromatic aberration
			Camera.main.GetComponent<Vignetting>().chromaticAberration2=0;
			Camera.main.GetComponent<MotionBlur>().enabled=false;
			// Set the blur amount
			Camera.main.GetComponent<MotionBlur>().blurAmount=0;
		}
	}
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, radio);
	}
}
