/*
 * Cross-fades a set of looping tracks by the main camera's distance to the recorder object, then
 * plays a closing clip and loads the credits. The player entering the trigger starts the sources
 * on the camera. Once the recorder's timePlay is finite, Update lets the last loop finish, plays
 * SegundaParte and, when that ends, fades to black and loads Creditos.
 */
using UnityEngine;
using System.Collections;

public class EventoVision : MonoBehaviour {

	private bool activated;
	public AudioSource[] source;
	public AudioClip[] Loop;
	public AudioClip SegundaParte;
	private float volumen;
	public GameObject grabadora;
	private float distanciaGrabadora;
	private float distanciaLoops;
	private float cantidadLoops;
	private bool cargandoCreditos;

	void Awake () {
		DontDestroyOnLoad(transform.gameObject);
		cantidadLoops = Loop.Length;
		// Spacing between loop peaks: the trigger-to-recorder distance split evenly by the number
		// of loops.
		distanciaLoops = Vector3.Distance(grabadora.transform.position, transform.position)/cantidadLoops;
	}

	void OnTriggerEnter(Collider other){
		if(!activated){
			if(other.tag == "Player"){
				activated = true;
				for(int i=0; i<Loop.Length; i++){
					source[i] = Camera.main.gameObject.AddComponent<AudioSource>(); 
					source[i].dopplerLevel = 0;
					source[i].clip = Loop[i];
					source[i].volume = 0;
					source[i].loop = true;
					source[i].priority = 0;
					source[i].Play();
				}
			}
		}
	}

	void Update(){
		if(grabadora == null){

			Destroy(gameObject);

		}else if(grabadora.GetComponent<EventoVisionGrabadora>().timePlay == Mathf.Infinity){
			if(activated){

				distanciaGrabadora = Vector3.Distance(grabadora.transform.position, Camera.main.transform.position);
				for(int i=0; i<Loop.Length; i++){

					try{
						// A source array shorter than Loop throws here, and the catch logs it.
						source[i].volume = calculo(Loop.Length - i);
					}catch{
						Debug.Log("Hay un problema con el script EventoVision. El size de source debe ser igual al size de loop", gameObject.transform);
					}

				}
			}
		}else if(source[source.Length-1].isPlaying){
			for(int i=0; i<Loop.Length - 1; i++){

				source[i].Stop();

			}
			source[source.Length-1].loop = false;
		}else if(source[source.Length-1].clip != SegundaParte){
			source[source.Length-1].clip = SegundaParte;
			source[source.Length-1].Play();
			Camera.main.GetComponent<mascaraGas>().activado = false;
			GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().canUse = false;
			GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = false;
			GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().activate = false;
		}else if(Time.timeScale != 0 && !cargandoCreditos){
			cargandoCreditos = true;
			StartCoroutine(CargarCreditos(1));
			Camera.main.GetComponent<CameraFade>().StartFade(Color.black, 1);
		}
	}

	/// <summary>
	/// Source i uses loop = Loop.Length - i and is loudest at distance (loop - 1) * distanciaLoops,
	/// silent one spacing either side. With 3 loops 10 apart, loop 3 peaks at 20 and loop 1 at 0.
	/// </summary>
	private float calculo(int loop){
		float n = Mathf.Clamp(distanciaGrabadora, 0f, (distanciaLoops * cantidadLoops));
		n-= (distanciaLoops * (loop-1));
		n/= distanciaLoops;
		n = Mathf.Clamp(1f - Mathf.Abs(n), 0f, 1f);
		return n;
	}

	private IEnumerator CargarCreditos(float waitTime){
		yield return new WaitForSeconds(waitTime);
		Destroy(GameObject.FindGameObjectWithTag("Player").gameObject);
		Destroy(GameObject.FindGameObjectWithTag("scripts").gameObject);
		Application.LoadLevel("Creditos");
	}
}
