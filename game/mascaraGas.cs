/*
 * Puts the gas mask on or takes it off whenever activado flips. Update fades the camera to black
 * for 0.2 seconds, and a coroutine then plays the sound, fades back in and switches the image
 * effects on this object. While the mask is worn, imagenDani covers the whole screen and the
 * contrast and twirl effects are on.
 */
using UnityEngine;
using System.Collections;

public class mascaraGas : MonoBehaviour {
	
	private float tiempoDelayUsar;
	private bool unaVez = true;
	public bool activado;
	public Texture imagenDani;
	public GameObject vaho;
	public bool mostrarGUI;
	
	public AudioClip sonidoPonerte;
	public AudioClip sonidoQuitarte;

	void Update(){
		// Nothing changes while time is stopped. After each switch, further changes wait one
		// second; a flip of activado during that second is applied once it ends.
		if(Time.timeScale == 0){
			return;
		}
		if(Time.time < tiempoDelayUsar){
			return;
		}
		// unaVez is true while the mask is off, so each branch runs its transition only on the
		// first frame after activado changes.
		if(activado){
			if(unaVez){
				transform.GetComponent<CameraFade>().StartFade(Color.black, 0.2f);
				StartCoroutine(EsperarYPonerte(0.2f));
				tiempoDelayUsar = Time.time + 1f;
			}
			unaVez = false;
		}else{
			if(!unaVez){	
				transform.GetComponent<CameraFade>().StartFade(Color.black, 0.2f);
				StartCoroutine(EsperarYQuitarte(0.2f));
				tiempoDelayUsar = Time.time + 1f;
			}
			unaVez = true;
		}
	}
	
	void OnGUI ()
	{
		GUI.depth = 5;
		if(mostrarGUI){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), imagenDani);
		}
	}
	
	/// <summary>
	/// Requires CameraFade, Tonemapping, Vignetting, ColorCorrectionCurves, ContrastEnhance and
	/// TwirlEffect on this object. EsperarYQuitarte sets the same components to their mask-off
	/// values.
	/// </summary>
	IEnumerator EsperarYPonerte(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		audioGUI.Instance.playAudio(sonidoPonerte);
		transform.GetComponent<CameraFade>().StartFade(Color.clear, 0.4f);
		gameObject.GetComponent<Tonemapping>().exposureAdjustment = 1;
		gameObject.GetComponent<Vignetting>().chromaticAberration = 8;
		gameObject.GetComponent<ColorCorrectionCurves>().saturation = 1;
		gameObject.GetComponent<ContrastEnhance>().enabled = true;
		gameObject.GetComponent<TwirlEffect>().enabled = true;
		mostrarGUI = true;
	}
	
	IEnumerator EsperarYQuitarte(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		audioGUI.Instance.playAudio(sonidoQuitarte);
		transform.GetComponent<CameraFade>().StartFade(Color.clear, 0.4f);
		gameObject.GetComponent<Tonemapping>().exposureAdjustment = 2;
		gameObject.GetComponent<Vignetting>().chromaticAberration = 1;
		gameObject.GetComponent<ColorCorrectionCurves>().saturation = 1.2f;
		gameObject.GetComponent<ContrastEnhance>().enabled = false;
		gameObject.GetComponent<TwirlEffect>().enabled = false;
		mostrarGUI = false;
	}
	
}
