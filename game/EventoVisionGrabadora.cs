/*
 * Turns picking up a recorder into a timed transition. On pickup it hands its Tape to the
 * inventory, plays it and records timePlay. After empezarEfecto seconds Update ramps the camera
 * effects up over tiempoFadeLocura seconds and fades to white. Two seconds after that it loads
 * 10_Flashback, places the player and restarts timePlay, so the second branch ramps the effects
 * back down.
 */
using UnityEngine;

public class EventoVisionGrabadora : MonoBehaviour {

	/// <summary>
	/// While this stays Infinity, timePlay plus any offset is Infinity too, so the timed checks in
	/// Update stay false.
	/// </summary>
	[HideInInspector]
	public float timePlay = Mathf.Infinity;
	private Inventory inventory;
	private bool fadeBlanco;
	private bool cargadoNivel;
	private float tiempoFade;
	public float empezarEfecto = 5;
	public float tiempoFadeLocura = 5;

	void Awake () {
		DontDestroyOnLoad(transform.gameObject);
		inventory = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>();
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			Tape aux = transform.GetComponent<Tape>();
			inventory.AddTape(aux);
			transform.collider.enabled = false;
			transform.transform.renderer.renderer.enabled = false;
			foreach(Transform go2 in transform){
				Destroy(go2.gameObject);
			}
			// Parenting to the camera and the DontDestroyOnLoad in Awake carry this object into
			// the next level.
			transform.parent = Camera.main.transform;
			inventory.StopAllTapes();
			aux.Play();
			timePlay = Time.time;
			Camera.main.GetComponent<ContrastEnhance>().enabled = true;
		}
	}

	void Update(){
		if(!cargadoNivel){
			if(Time.time > timePlay+empezarEfecto){
				// tiempoFade grows from 0 to 1 over tiempoFadeLocura. With the defaults, 7.5 s
				// after pickup it is 0.5: saturation 0.6, Bloom intensity 100, threshold 0.185.
				tiempoFade = (Time.time - timePlay - empezarEfecto)/tiempoFadeLocura;
				Camera.main.GetComponent<BloomAndLensFlares>().bloomIntensity = Mathf.Clamp(tiempoFade*10, 2f, 10f);
				Camera.main.GetComponent<NoiseAndGrain>().intensityMultiplier = Mathf.Clamp(tiempoFade*1, 0.25f, 1f);
				Camera.main.GetComponent<ColorCorrectionCurves>().saturation = Mathf.Clamp(1.2f - tiempoFade*1.2f, 0f, 1.2f);
				Camera.main.GetComponent<ContrastEnhance>().intensity = Mathf.Clamp(tiempoFade*10, 0f, 2f);
				Camera.main.GetComponent<Bloom>().bloomIntensity = Mathf.Clamp(tiempoFade*200, 1f, 200f);
				Camera.main.GetComponent<Bloom>().bloomThreshhold = Mathf.Clamp(0.37f - tiempoFade*0.37f, -1f, 0.37f);
			}
			
			if(Time.time > timePlay+empezarEfecto+tiempoFadeLocura && !fadeBlanco){
				Camera.main.GetComponent<CameraFade>().StartFade(new Color(1,1,1), 3);
				fadeBlanco = true;
			}
			
			//Cargar Sala Especial
			if(Time.time > timePlay+empezarEfecto+tiempoFadeLocura+2){
				Application.LoadLevel("10_Flashback");
				GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(7f, 1.6f, 4.8f);
				GameObject.FindGameObjectWithTag("Player").GetComponent<Agacharse>().activated = false;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = false;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().slots = 0;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<Truenos>().enabled = false;
				GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControls>().current = PlayerControls.Current.nada;
				Camera.main.GetComponent<CameraFade>().StartFade(new Color(1,1,1,0), 3);
				cargadoNivel = true;
				timePlay = Time.time;
				// Keeps the player and scripts objects across the load so the settings made above
				// survive.
				DontDestroyOnLoad(GameObject.FindGameObjectWithTag("Player").gameObject);
				DontDestroyOnLoad(GameObject.FindGameObjectWithTag("scripts").gameObject);
			}
		}else if(Time.time > timePlay){
			// timePlay now holds the load time, and the 0.5 offset starts the ramp at 0.1 with the
			// default 5.
			tiempoFade = (Time.time - timePlay + 0.5f)/tiempoFadeLocura;
			Camera.main.GetComponent<BloomAndLensFlares>().bloomIntensity = Mathf.Clamp(10-tiempoFade*10, 2f, 10f);
			Camera.main.GetComponent<NoiseAndGrain>().intensityMultiplier = Mathf.Clamp(1-tiempoFade*1, 0.5f, 1f);
			Camera.main.GetComponent<ColorCorrectionCurves>().saturation = Mathf.Clamp(tiempoFade*0.6f, 0f, 0.6f);
			Camera.main.GetComponent<ContrastEnhance>().intensity = Mathf.Clamp(2 - tiempoFade*10, 0f, 2f);
			Camera.main.GetComponent<Bloom>().bloomIntensity = Mathf.Clamp(200-tiempoFade*200, 1f, 200f);
			Camera.main.GetComponent<Bloom>().bloomThreshhold = 0.01f;
			
		}
	}

}
