/*
 * Runs a scripted scene in which outside calls only set flags, play clips or toggle the thunder
 * script, while Update turns those flags into motion each frame. CabezaAnimacion starts a camera
 * head-bob that fades out after CabezaPararAnimacion, and AbrirPuerta swings a door along a curve.
 * Breathing audio and a particle puff repeat once ActivarRespiracion has made their AudioSource,
 * and the bulb can flicker.
 */
using UnityEngine;

public class Teaser2 : MonoBehaviour {

	public GameObject puerta;
	public GameObject Camara;
			
	public GameObject luzInterior;
	bool luzMovimiento = false;
	bool bombillaTilila = false;
	
	public GameObject bombilla;

	AudioSource EvelynnAudio;
	public GameObject evelynn;
	AudioSource AlumnoAudio;
	AudioSource audioSource;
	bool cabezaAnimacion = false;
	bool pararCabeza = false;
	float posYInicial;
	float posYCabeza = 0;
	float tiempoCabeza;
	bool abrirPuerta = false;
	float tiempoAbrirPuerta;
	
	public AudioClip respiracion;
	
	bool ruidoRespiracion = false;
	public GameObject particulas;
	float particulasTiempo;
	bool incrementarRespiracion=false;
	
	
	public AnimationCurve curvaCabeza = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.5f, 1.0f), new Keyframe(1.0f, 0.0f));
	public AnimationCurve curvaPuerta = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.5f, 1.0f), new Keyframe(1.0f, 0.0f));
	

	
	// Use this for initialization
	void Start () 
	{
		AudioListener.volume = 1.0f;
		
		curvaCabeza.postWrapMode = WrapMode.Loop;
		
		posYInicial = Camara.transform.position.y;
		
		particulas.particleSystem.enableEmission = false;
		
		
		EvelynnAudio = evelynn.GetComponent<AudioSource>();
		// A second source on the same object lets the student's lines play alongside Evelynn's.
		AlumnoAudio = evelynn.AddComponent<AudioSource>();
		
		evelynn.animation ["Evelynn - Idle 2"].speed = 0.5f;
		
	}
	
	void AbrirPuerta()
	{
		abrirPuerta = true;
		tiempoAbrirPuerta = Time.time + 1.5f;
	}

		
	void CabezaAnimacion() {
		
		cabezaAnimacion = true;
	}
	
	void CabezaPararAnimacion() {
		
		pararCabeza = true;
	}
	
	void ActivarRelampago()
	{
		GameObject.FindGameObjectWithTag("scripts").GetComponent<Truenos>().enabled = true;
	}
	
	void DesactivarRelampago() 
	{
		GameObject.FindGameObjectWithTag("scripts").GetComponent<Truenos>().enabled = false;
	}
	
	void ActivarRespiracion() 
	{
		// audioSource stays null until this runs, so neither breathing flag may be raised before
		// it; each call adds another AudioSource.
		audioSource = Camara.AddComponent<AudioSource>();
		audioSource.clip = respiracion;
		
		ruidoRespiracion = true;
	}	
	
	void EvelynnHabla (AudioClip audioEvelynn) {

		EvelynnAudio.clip = audioEvelynn;
		EvelynnAudio.Play();

	}
	
	void EvelynnAnimacion(string animacion) {
		// A null or empty name falls back to the idle clip.
		if (animacion == null || animacion == string.Empty)
			animacion = "Evelynn - Idle 2";
		evelynn.animation.CrossFade (animacion);
		

	}
	
	void AlumnoHabla (AudioClip audioAlumno) {
		AlumnoAudio.clip = audioAlumno;
		AlumnoAudio.Play();
	}
	
	
	void TililarBombilla() {
		
		bombillaTilila = true;
	}
	
	void NoTililarBombilla() {
		
		bombillaTilila = false;
	}
	

	void Update()
	{
		if (cabezaAnimacion) {
			if (pararCabeza == false) {
				posYCabeza = posYInicial + curvaCabeza.Evaluate (Time.time);
				// While bobbing, the fade deadline keeps moving 2 s ahead, so it only starts
				// counting once stopped.
				tiempoCabeza = Time.time + 2;
			}
			else {
			
				if  (Time.time < tiempoCabeza) {
					// The looped curve's height shrinks linearly over those 2 s: with 1 s left it
					// is halved.
					posYCabeza = posYInicial + curvaCabeza.Evaluate (Time.time) * (tiempoCabeza - Time.time) / 2;
				}
				else
					cabezaAnimacion = false;
			}
				
			Camara.transform.position = new Vector3 (transform.position.x, posYCabeza, transform.position.z);
			
			// Refreshed every frame of the bob, so breath volume stays at its cap and decays over
			// 3 s after the bob ends.
			particulasTiempo = Time.time + 3.0f;
			
		}
		
		if (abrirPuerta == true) {
			
			// With the default keys the door stays still for the first half second, turns fastest
			// at 40 degrees per second when 0.5 s remain, and stops at 0.
			puerta.transform.Rotate (curvaPuerta.Evaluate(Mathf.Clamp(tiempoAbrirPuerta - Time.time, 0.0f, 90.0f))*40 * Vector3.up * Time.deltaTime);
	
		}
		
		if (ruidoRespiracion == true)
		{
			if (!audioSource.isPlaying) {
					audioSource.pitch = Random.Range(0.95f, 1.05f);
					// Breath volume is capped at 0.25: with 3 s remaining, 3 / 6 = 0.5, halved to
					// 0.25; it reaches 0 when particulasTiempo passes.
					float n = Mathf.Clamp ((particulasTiempo - Time.time) / 6.0f, 0.0f, 0.5f);
					audioSource.volume = n / 2;
					audioSource.Play ();
			}
			else if (audioSource.time > 0.5f)
			{
				// Particles are emitted only during the first half second of each breath.
				particulas.particleSystem.enableEmission = false;
				
				
				float n = Mathf.Clamp ((tiempoCabeza - Time.time) * 50.0f, 0.0f, 100.0f);
				particulas.particleSystem.emissionRate = n;
			}	
			else
			{
				particulas.particleSystem.enableEmission = true;
			}
		}
		
		if (luzMovimiento == true)
		{
			luzInterior.GetComponent<Light> ().intensity = 6;
			luzInterior.transform.Translate (Vector3.forward * Time.deltaTime * 3.0f);
		}
		
		if (bombillaTilila == true) {
				// The int overload returns 3 to 7, so the tint ranges from 3/8 to 7/8 grey.
				float n = Random.Range (3, 8);
				bombilla.GetComponent<Light> ().intensity = n;
				bombilla.transform.parent.renderer.material.color = new Color(n / 8, n / 8, n / 8, n / 8);
		}
		else {
				bombilla.GetComponent<Light> ().intensity = 8;
				bombilla.transform.parent.renderer.material.color = new Color(1, 1, 1, 1);
		}		
		
		if (incrementarRespiracion) 
		{
			
			if (!audioSource.isPlaying) {
					audioSource.pitch = Random.Range(0.95f, 1.05f);
					audioSource.volume = 1.0f;
					audioSource.Play ();
			}
			else if (audioSource.time > 0.5f)
			{
				particulas.particleSystem.enableEmission = false;
				
				float n = Mathf.Clamp ((tiempoCabeza - Time.time) * 50.0f, 0.0f, 100.0f);
				particulas.particleSystem.emissionRate = n;
			}	
			else
			{
				particulas.particleSystem.enableEmission = true;
			}
		}
			
	}
	
	void luzMov()
	{
		luzMovimiento = true;
	}
	
	void IncrementarRespiracion ()
	{
		incrementarRespiracion = true;
	}
	
	void PararRespiracion ()
	{
		incrementarRespiracion = false;
	}
	
	void Susto()
	{
		// Five seconds exceeds the 0.5 cap of the breathing formula, so a scare holds full breath
		// volume for about 2 s before fading.
		particulasTiempo = Time.time+5;
	}
	
	void OnApplicationQuit()
	{
		bombilla.transform.parent.renderer.material.color = new Color(1, 1, 1, 1);
	}
}
