/*
 * Simulates lightning: at random intervals it schedules a thunder sound on a source added to the
 * main camera. For 1 to 2 seconds it flickers the scene's ambient light and the window materials'
 * colours, then restores the values Start saved. Update drives the timing through the time and
 * timeLight timestamps, and it drops the ambient flash while the player's controller is shorter
 * than 1.5.
 */
using UnityEngine;
using System.Collections;

public class Truenos : MonoBehaviour {
	
	// Public 
	public bool active = true;
	
	public bool sound = true;
	public AudioClip[] snd;
	protected AudioSource trueno;
	
	public bool light = true;
	public float primerTruenoTiempo1 = 5;
	public float primerTruenoTiempo2 = 10;
		
	public float segundoTruenoTiempo1 = 10;
	public float segundoTruenoTiempo2 = 100;

	public float volMin = 0.1f;
	public float volMax = 0.4f;
	
	public float minLight = 0.15f;
	public float maxLight = 0.2f;
	
	
	// Luz con ventanas
	public float luzVentanaTrueno = 0.1f;
	
	// Private
	[HideInInspector]
	public Color ambientLightColor;
	public Material[] Ventana;
	private Color[] ventanaColor = new Color[10];
	
	private bool activated;
	private float time;
	private float timeLight;
	private float randomColorLight;
	
	
	private float[] colorMinRandom;
	
	
	void Start () {
	
		// With the defaults, the first strike comes 5 to 10 seconds in, and later ones come 10 to
		// 100 seconds apart.
		time = Random.Range(primerTruenoTiempo1,primerTruenoTiempo2);
		trueno = Camera.main.gameObject.AddComponent<AudioSource>();
		trueno.playOnAwake = false;
		trueno.dopplerLevel = 0;
		ambientLightColor = RenderSettings.ambientLight;
		
		// Si hay ventanas!
		colorMinRandom = new float[10];
		if(Ventana != null){
			ventanaColor = new Color[Ventana.Length];
			colorMinRandom = new float[Ventana.Length];
			int index = 0;
			foreach(Material mat in Ventana){
				ventanaColor[index] = mat.GetColor("_Color");
				colorMinRandom[index] = ventanaColor[index].r;
				index++;
			}
		}
	}
	

	void Update () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		// Overrides the public light flag every frame; below a height of 1.5 only the ambient
		// flash stops, and the windows still flash.
		if(player && player.GetComponent<CharacterController>().height < 1.5f){
			light = false; 
		}else{
			light = true;
		}
		if(active){
			if(Time.time >= time){
				activated = true;
				time = Time.time + Random.Range(segundoTruenoTiempo1,segundoTruenoTiempo2);
			}
			if(activated){
				activated = false;
				// The flash lasts 1 to 2 seconds, and the sound follows 0.5 to 1 second after the
				// strike.
				timeLight = Time.time + Random.Range(1f,2f);
				
				StartCoroutine(SonidoTrueno(Random.Range (0.5f, 1f)));
				
			}
			
			if(Time.time <= timeLight){
				
				if(Time.timeScale != 0f && light){
					// Para cuando se usa la consola que no muestre la luz
					randomColorLight = Random.Range(minLight, maxLight);
					RenderSettings.ambientLight = new Color(randomColorLight,randomColorLight,randomColorLight,randomColorLight); 
				}
				
				// Si hay ventanas!
				if(Ventana != null){
					int index = 0;
					foreach(Material mat in Ventana){
						// With the default luzVentanaTrueno, a window whose base red is 0.5
						// flickers between 0.5 and 0.6, grey on every channel.
						randomColorLight = Random.Range(colorMinRandom[index], colorMinRandom[index] + luzVentanaTrueno);
						mat.SetColor("_Color", new Color(randomColorLight,randomColorLight,randomColorLight,randomColorLight)); 
						index++;
					}
				}
			}else{
				// Runs every frame outside a flash, holding the ambient light and the windows at
				// their saved colours.
				RenderSettings.ambientLight = ambientLightColor;
				// Si hay ventanas!
				if(Ventana != null){
					int index = 0;
					foreach(Material mat in Ventana){
						mat.SetColor("_Color", ventanaColor[index]); 
						index++;
					}
				}
			}
		}
	}
	
	IEnumerator SonidoTrueno(float waitTime) {
		yield return new WaitForSeconds(waitTime);
    	if(sound){
			trueno.volume = Random.Range(volMin,volMax);
			trueno.pitch = Random.Range (0.8f,1.3f);
			// A thunder that is still playing is not overlapped, though its volume and pitch are
			// still changed.
			if(!trueno.isPlaying){
				int random = Random.Range(0,snd.Length);
				trueno.PlayOneShot(snd[random]);
			}
		}
	}
	
	void OnApplicationQuit(){
		// Si hay ventanas!
		if(Ventana != null){
			int index = 0;
			
			foreach(Material mat in Ventana){
				// Each window gets its saved colour back, or a fixed grey when the saved red was
				// 0.
				if(ventanaColor[index].r != 0f){
					mat.SetColor("_Color", ventanaColor[index]); 
				}else{
					mat.SetColor("_Color", new Color32(175,175,175,255)); 
				}
				index++;
			}
		}
		
		
	}
}
