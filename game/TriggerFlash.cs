/*
 * Plays a one-time camera effect when the player enters. Post-processing builds up over
 * tiempoParanoia seconds, then the screen fades to colorFundido. After one second it either moves
 * the camera's parent (Transporte) or shows imagen full screen (Flashback). The screen then fades
 * back, and the effect decays to zero before the trigger finishes.
 */
using UnityEngine;

public class TriggerFlash : Triggers {

	private bool activado;
	public Efecto efecto = Efecto.Flashback;
	private bool acabado;
	private bool gastado;
	public float delay;
	public Texture2D imagen;
	private bool reproducir;
	public TipoFlashback tipoFlashback = TipoFlashback.Iluminado;

	[Header ("Si esta activado Transporte")]
	public Vector3 posicionNueva;
	public Vector3 rotacionNueva;

	[Header ("Si esta activado Flashback")]
	public float tiempoDuracionImagen = 1.0f;
	public Color colorFundido = Color.white;
	public float tiempoParanoia = 0.5f;
	private bool activarEfectoFlashback;
	private float indiceEfecto = 0.01f;
	private float tiempoEmpezado;

	void OnTriggerEnter (Collider other){
		if(activado)
			return;

		if(gastado)
			return;
		
		if(other.tag == "Player"){
			activado = true;
			gastado = true;
			// delay is read as relative here, then becomes an absolute time on the next line, so
			// Update waits until then.
			tiempoEmpezado = Time.time + delay;
			delay += Time.time;
			activarEfectoFlashback = true;
		}
	}

	void Update () {
		if(Time.time < delay)
			return;

		if(activarEfectoFlashback){
			if(activado){
				// indiceEfecto grows while activado and shrinks afterwards. With tiempoParanoia
				// 0.5 it peaks near 0.51, giving Iluminado a bloomIntensity2 of about 10.2 and
				// saturation2 clamped to -1.
				indiceEfecto += Time.deltaTime;
			}else{
				indiceEfecto -= Time.deltaTime;
			}

			if(indiceEfecto <= 0){
				indiceEfecto = 0;
			}

			if(tipoFlashback == TipoFlashback.Iluminado){
				Camera.main.GetComponent<BloomAndLensFlares>().bloomIntensity2 = indiceEfecto*20;
				Camera.main.GetComponent<ColorCorrectionCurves>().saturation2 = Mathf.Clamp(-indiceEfecto*2, -1, 0);
				if(activado){
					Camera.main.GetComponent<ContrastEnhance>().enabled = true;
				}else{
					Camera.main.GetComponent<ContrastEnhance>().enabled = false;
				}
				Camera.main.GetComponent<ContrastEnhance>().intensity2 = indiceEfecto;
				Camera.main.GetComponent<Bloom>().bloomIntensity = 0.5f + indiceEfecto*20;
			}else if(tipoFlashback == TipoFlashback.Oscuro){
				Camera.main.GetComponent<BloomAndLensFlares>().bloomIntensity2 = -indiceEfecto*5;
				Camera.main.GetComponent<ColorCorrectionCurves>().saturation2 = Mathf.Clamp(-indiceEfecto*2, -1, 0);
				if(activado){
					Camera.main.GetComponent<ContrastEnhance>().enabled = true;
				}else{
					Camera.main.GetComponent<ContrastEnhance>().enabled = false;
				}
				Camera.main.GetComponent<ContrastEnhance>().intensity2 = indiceEfecto*2;
				Camera.main.GetComponent<Bloom>().bloomIntensity = 0.5f - indiceEfecto*2;
				Camera.main.GetComponent<NoiseAndGrain>().intensityMultiplier = 0.25f + indiceEfecto*10;
			}
		}
		if(acabado)
			return;

		if(activado){
			// Stopping the build-up here freezes indiceEfecto at its peak until activado clears.
			if(tiempoEmpezado+tiempoParanoia < Time.time){
				Camera.main.GetComponent<CameraFade>().StartFade(colorFundido, 0.4f);
				activarEfectoFlashback = false;
			}

			if(tiempoEmpezado+1 < Time.time){
				if(efecto == Efecto.Transporte){
					Camera.main.transform.parent.position = posicionNueva;
					Camera.main.transform.parent.rotation = Quaternion.Euler(rotacionNueva);
					activado = false;
					Camera.main.GetComponent<CameraFade>().StartFade(Color.clear, 0.4f);
				}else{
					reproducir = true;
				}
			}
		}else if(tiempoEmpezado != 0){

			if(indiceEfecto == 0){
				activarEfectoFlashback = false;
				acabado = true;
				indiceEfecto = 0;
			}else{
				activarEfectoFlashback = true;
			}
		}
	}

	void OnGUI(){
		// This negative depth draws the image in front of GUI from scripts with higher depth, such
		// as the safe dial at 0.
		GUI.depth = -10000;
		if(reproducir){
			// The image shows from 1.5 s after the start until tiempoDuracionImagen later;
			// clearing activado then starts the decay in Update.
			if(tiempoEmpezado+1.5f+tiempoDuracionImagen < Time.time){
				reproducir = false;
				activado = false;
				Camera.main.GetComponent<CameraFade>().StartFade(Color.clear, 0.4f);
			}else if(tiempoEmpezado+1.5f < Time.time){
				GUI.Label(new Rect(0,0,Screen.width,Screen.height), imagen);
			}
		}
	}
	
	public enum Efecto{
		Transporte,
		Flashback
	}

	public enum TipoFlashback{
		Iluminado,
		Oscuro
	}



}
