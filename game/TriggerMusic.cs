/*
 * When the player first enters, this either starts music or plays a one-shot event clip,
 * optionally with a camera shake. In Musica mode it only activates the player's Music component.
 * In Evento mode, after delay a new AudioSource plays the clip, and the Music fade volume drops
 * while it plays. When the clip ends, the source is destroyed and Music receives a negative fade
 * and a return time. The shake jitters the camera and body and fades over its last second.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Inspector group for the quake settings.
/// </summary>
[System.Serializable]
public class TriggerMusic_variables {
	
	public bool activar;
	
	public bool afectarDesplazamiento;
	
	public float fuerza = 0.35f;
	
	public float tiempoDuracionTerremoto = 2.0f;
	
}


/// <summary>
/// Inspector group for the music/event choice and its timing.
/// </summary>
[System.Serializable]
public class TriggerMusic_audioVariables {
	
	public enum Opcion {Musica,Evento}
	
	public Opcion opcion;
	
	/// <summary>
	/// Together with tiempoMusicaAparece, this sets the starting fade after the event: 5 and 10
	/// give -0.5.
	/// </summary>
	public float tiempoMusicaApagada = 5;
	
	public float tiempoMusicaAparece = 10;
	
	public float tiempoMusicaDesaparece = 1;
}



public class TriggerMusic : Triggers {
	
	private bool used;
	
	private bool activated;
	
	//Terremoto
	public TriggerMusic_variables terremoto;
	
	private float timeTerremoto;
	
	//Musica/evento
	[HideInInspector]
	public AudioSource audiosource;
	public GameObject objeto;
	private Music music;
	public TriggerMusic_audioVariables audioVar;
	public AudioClip evento;
	public float delay;
	
	void Awake() {
		this.music = GameObject.FindGameObjectWithTag("Player").GetComponent<Music>();
	}
	
	void OnTriggerEnter( Collider other ) {
		if ( other.tag == "Player" && !used ) {
			if ( audioVar.opcion == TriggerMusic_audioVariables.Opcion.Evento ) {
				// These coroutines are started by name, so WaitEvent and CameraShake must keep
				// these names.
				StartCoroutine("WaitEvent", delay);
			
				if ( terremoto.activar == true ) {
					StartCoroutine("CameraShake", delay);
				}
			} else {
				// Musica mode hands over to Music and does nothing else here.
				music.active = true;
			}
			activated = true;
			used = true;
			
		}
	}
	
	void Update() {
		
		if ( !activated ) return;
		
		if ( this.audioVar.opcion == TriggerMusic_audioVariables.Opcion.Evento &&
			this.audiosource != null ) {
			
			if ( this.audiosource.isPlaying == true ) {
				//Reducimos el volumen y lo remitimos al Update de 'Music'
				music.fadeVolume -= Time.deltaTime / this.audioVar.tiempoMusicaDesaparece;				
			} else if ( Time.timeScale != 0 ) {
				//Apagamos el volumen de la musica
				music.fadeVolume = -this.audioVar.tiempoMusicaApagada / this.audioVar.tiempoMusicaAparece;
				//Ponemos el tiempo de duracion en 'Music'
				music.tiempoMusicaAparece = this.audioVar.tiempoMusicaAparece;
				// A destroyed component compares equal to null, so this branch runs only once.
				Destroy( this.audiosource );
			}
			
		} 
		
		// The strength is the time left until timeTerremoto, clamped to 0–1. It stays full until
		// one second before that time and falls to 0 over the last second, followed by one more
		// second at zero.
		if ( Time.timeScale != 0 && Time.time < timeTerremoto + 1 ) {
			// Random.Range with ints gives -10 to 9, so with fuerza 0.35 the full-strength jolt
			// reaches 3.5 degrees.
			float rand = Random.Range(-10,10) * Mathf.Clamp( this.timeTerremoto - Time.time , 0, 1) * this.terremoto.fuerza;
			
			Camera.main.transform.parent.Rotate ( 0, rand, 0 );
			Camera.main.transform.Rotate ( rand, 0, 0 );
			
			// Moves the body by rand/100 on each axis, for example 0.035 units at full strength.
			Camera.main.transform.parent.GetComponent<CharacterController>().Move( new Vector3(rand,rand,rand) / 100 );
			
			// Hand offsets are updated only when the hands object exists.
			if ( GameObject.Find("Manos_Protagonista_Animaciones") != null ) {
				Camera.main.GetComponentInChildren<delayManos>().desplazarVer = rand;
				Camera.main.GetComponentInChildren<delayManos>().desplazarHor = rand;
			}
			
			if ( terremoto.afectarDesplazamiento ) {
				// While the shake runs, crouch speed follows rand/6.
				Camera.main.transform.parent.GetComponent<Agacharse>().crchSpeed = rand / 6;
			}
		}
		
		// A crouch speed of exactly 0, as the shake leaves once its strength reaches 0, is put
		// back to 2.
		if ( terremoto.afectarDesplazamiento && Camera.main.transform.parent.GetComponent<Agacharse>().crchSpeed == 0 ) {
			Camera.main.transform.parent.GetComponent<Agacharse>().crchSpeed = 2;
		}
		
	}
	
	/// <summary>
	/// Creates the event source on objeto, or on the camera when objeto is null, and plays it once
	/// as full 3D sound with 360 spread, no doppler and a 1–10 distance range.
	/// </summary>
	IEnumerator WaitEvent( float waitTime ) {
		yield return new WaitForSeconds(waitTime);
		
		if ( objeto == null ) {
			this.audiosource = Camera.main.gameObject.AddComponent<AudioSource>();
		} else {
			this.audiosource = objeto.AddComponent<AudioSource>();
		}
		
		audiosource.volume = 1;
		audiosource.minDistance = 1;
		audiosource.maxDistance = 10;
		
		audiosource.panLevel = 1;
		audiosource.spread = 360;
		audiosource.dopplerLevel = 0;
		
		audiosource.clip = evento;
		audiosource.Play();
		audiosource.loop = false;		
	}
	
	IEnumerator CameraShake( float waitTime ) {
		yield return new WaitForSeconds(waitTime);
		
		// The quake end time is measured from after the delay.
		this.timeTerremoto = Time.time + terremoto.tiempoDuracionTerremoto;
	}
}
