/*
 * Drives breathing feedback from two meters on the same object. cansancio is fatigue that other
 * scripts add to, for example while sprinting. respiracion is a second breathing need. Each frame
 * both meters drop by 5 per second and are then capped at 200. Together they set the looping
 * breath volume, the mouth-vapour particles, the speed of the held item's idle animation and the
 * player's run multiplier. The breath clip switches when the gas mask on the main camera is
 * active.
 */
using UnityEngine;

public class Breathing : MonoBehaviour 
{
	public AudioClip breathing_sound;
    public AudioClip breathing_sound_mascara;
	[HideInInspector]
	public AudioSource breathing_source;
	
	//cuanto cansancio tiene, aumenta según lo que haga sprint, pelear
	public float cansancio;
	//cuanto requiere de respirar según que situaciones respiratorios
	public float respiracion = 0;
	 GameObject vaho;
	
	void Start () {
	
		vaho =GameObject.Find("Vaho_boca");
		breathing_source = gameObject.AddComponent<AudioSource>();
		breathing_source.clip = breathing_sound;
		breathing_source.loop = true;
		breathing_source.volume = 0;
		
	}
	
	void Update () {
		
		// While the game is paused, neither meter decays and nothing else is updated.
		if (Time.timeScale==0) {  return;}
		
        if(Camera.main.GetComponent<mascaraGas>().activado){
            breathing_source.clip = breathing_sound_mascara;
        }else{
            breathing_source.clip = breathing_sound;
        }
		
		//Cuando estas corriendo y dejas de hacerlo, ¿Se oye que respiras mas tiempo no? que te hayas cansado mas

		if(cansancio >0){
			cansancio-=Time.deltaTime *5;
			// Up to cansancio 60 the multiplier stays at 1. At 200 the formula gives 0.3, which is
			// clamped up to 0.5. The value is written only while fatigue is above zero, so its
			// last value stays in place once fatigue runs out.
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControls>().multiplicarVelocidad = Mathf.Clamp(1.3f - cansancio/200,0.5f,1f);
		}
		
		if(respiracion >0){
			respiracion-=Time.deltaTime *5;
		}
		// The loop is started here and never stopped. Silence comes only from the volume reaching
		// zero.
		if (cansancio+respiracion>0 && !breathing_source.isPlaying ){
			breathing_source.Play();
		}
		
		
		
		// Vapour is emitted only during the first half second of each clip pass. Its rate follows
		// fatigue, capped at 100.
		if(breathing_source.time <0.5f){
			vaho.particleSystem.enableEmission=true;
		vaho.particleSystem.emissionRate = Mathf.Clamp(cansancio,0,100);
		}else{
			vaho.particleSystem.enableEmission=false;
		}
		
		
		
		if (cansancio>0 || respiracion >0){
			// For example, cansancio 100 with respiracion 0 gives 0.3. A combined total of 40 or
			// less gives zero or less.
			breathing_source.volume = cansancio/200 - 0.2f + respiracion/200;
			
			
			
			// The idle animation speed is 1 below 6, then cansancio*3/20 (for example 20 gives 3),
			// and 6 from 40 up. The flashlight animation takes priority over the zippo's.
			if (cansancio<6){
				
				if(GameObject.FindGameObjectWithTag("linterna")!=null){
					GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Animation>()["Idle_Linterna"].speed = 1;	
				}else{
					if(GameObject.FindGameObjectWithTag("zippo")!=null){
						GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Animation>()["Idle_Zippo"].speed = 1;	
					}
				}
				
			}else if (cansancio<40){
				if(GameObject.FindGameObjectWithTag("linterna")!=null){
					GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Animation>()["Idle_Linterna"].speed = cansancio/20*3;	
				}else{
					if(GameObject.FindGameObjectWithTag("zippo")!=null){
						GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Animation>()["Idle_Zippo"].speed = cansancio/20*3;	
					}
				}
				
			} else{
				if(GameObject.FindGameObjectWithTag("linterna")!=null){
					GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Animation>()["Idle_Linterna"].speed = 6;	
				}else{
					if(GameObject.FindGameObjectWithTag("zippo")!=null){
						GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Animation>()["Idle_Zippo"].speed = 6;	
					}
				}
			}
		}
		
		
		
		if (cansancio>200){
			cansancio=200;
		}
		if (respiracion>200){
			respiracion=200;
		}
	}
	


}
