/*
 * Animates a lighter flame. While lit, the player's sideways movement and turning swing the
 * parent, and the accumulated tilt shrinks the particle size and light intensity and raises a
 * looping sound. The public luzCambio, luzApagar and timeLuz drive a fade in or out through
 * curvaFuego before luzEncendida flips.
 */
using UnityEngine;

public class fuegoZippo : MonoBehaviour
{
	public bool luzEncendida;
	
	public bool luzApagar;
	public bool luzCambio;
	public float timeLuz;
	
	public AnimationCurve curvaFuego;
	
	private float fuegoCambiarEstado = 1f;
	private float luzRandom = 1f;

	private float lastRotY;
	public float rotacionX;
	public float rotacionFinalX;
	
	public GameObject centro;
	private GameObject player;
	
	public AudioClip ruidoFuegoMoverse;
	private AudioSource audiosource;
	
	void Start(){
		player = GameObject.FindGameObjectWithTag("Player");
		if(luzEncendida==false){
			particleSystem.startSize = 0f;
			GetComponentInChildren<Light>().intensity = 0f;
		}
		
		audiosource = gameObject.AddComponent<AudioSource>();
		audiosource.dopplerLevel = 0f;
		audiosource.volume = 0f;
		audiosource.clip = ruidoFuegoMoverse;
		audiosource.loop = true;
	}
	
	void Update(){
		
		if(luzEncendida == true && Time.timeScale != 0f){
			Vector3 localVelocity = player.transform.InverseTransformDirection(player.GetComponent<CharacterController>().velocity);

			// Sideways speed swings the flame against the motion, and turning adds the change in
			// yaw since the last frame.
			rotacionX -= localVelocity.x*3f;
			
			rotacionX += Mathf.DeltaAngle(player.transform.localEulerAngles.y, lastRotY);
			lastRotY = player.transform.localEulerAngles.y;
			transform.parent.Rotate(Vector3.left*rotacionX);
			
			// Halving the swing each frame, then pulling it back by a third of the total tilt,
			// acts like a damped spring.
			if(rotacionX > 0f){
				rotacionX = rotacionX - (rotacionX*0.5f);
			}else{
				if(rotacionX < 0f){
					rotacionX = rotacionX + (-rotacionX*0.5f);
				}
			}
			
			rotacionFinalX += rotacionX;
			
			if(rotacionFinalX > 0f){
				rotacionX = rotacionX - (rotacionFinalX/3f);
			}else{
				if(rotacionFinalX < 0f){
					rotacionX = rotacionX - (rotacionFinalX/3f);
				}
			}
			
			// Standing still gives 0.8 + 6/12 = 1.3, and a forward speed of 6 gives 0.8.
			float velocidad = 0.8f + ((6f-Mathf.Abs(localVelocity.z))/12f);
			
			luzRandom = Random.Range((30f-Mathf.Abs(rotacionX))/30f, 1.1f);
			
			particleSystem.startSize = ((60f-Mathf.Clamp(Mathf.Abs(rotacionFinalX),0f,60f))*0.000045f) * velocidad * luzRandom * (curvaFuego.Evaluate(fuegoCambiarEstado));
			GetComponentInChildren<Light>().intensity = ((60f-Mathf.Clamp(Mathf.Abs(rotacionFinalX),0f,60f))/150f) * velocidad * luzRandom * (curvaFuego.Evaluate(fuegoCambiarEstado)) * 2f;
			
			audio.volume = (Mathf.Abs(rotacionFinalX)/60f)/12f;
			
			if(!audio.isPlaying){
				audio.Play();
			}
		}
		if(luzEncendida==false){
			particleSystem.startSize = 0f;
			GetComponentInChildren<Light>().intensity = 0f;
			audio.Stop();
		}
		if(luzCambio){
			if(luzApagar){
				// When turning off, the curve input falls from 0.5 to 0 in the half second after
				// timeLuz, and then the flame is marked unlit.
				fuegoCambiarEstado = (timeLuz+0.5f) - Time.time; 
				if(fuegoCambiarEstado <= 0f){
					luzCambio = false;
					luzEncendida = false;
				}
			}else{
				// When turning on, the input rises by 4 per second and reaches 1 a quarter second
				// after timeLuz.
				fuegoCambiarEstado = Mathf.Abs(Time.time - timeLuz)*4f;
				luzEncendida = true;
				if(fuegoCambiarEstado >= 1f){
					luzCambio = false;
				}
			}
		}else{
			fuegoCambiarEstado = 1f;
		}
	}
	
}
