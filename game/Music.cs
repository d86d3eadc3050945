/*
 * Plays a background track picked by scene name or by a DebugEscena override, replays it after a
 * random gap, and fades the volume in. Update sets active whenever the override is not Ninguno;
 * fadeVolume rises over tiempoMusicaAparece seconds and is never lowered here, so later replays
 * start at full volume.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	
	[Range(0F,1F)]
	public float volume = 0.2f;
	[HideInInspector]
	public bool active;
	
	[Range(0F,1F)]
	public float fadeVolume;
	/// <summary>
	/// Earliest time the next play may start; it is 0 at first, so the first play begins as soon as
	/// active is true.
	/// </summary>
	private float randomTime;
	[HideInInspector]
	public float tiempoMusicaAparece = 10f;
	
	//Music 
	private AudioSource sourceMusic;
	
	public AudioClip Level1;
	public AudioClip Level2;
	public AudioClip Level3;
	public AudioClip Level4;
	public AudioClip Level5;
	public AudioClip Level6;
	public AudioClip Level7;
	public AudioClip Level8;
	public AudioClip Level9;
	
	void Awake () {

		// A parte para la musica
		sourceMusic = gameObject.AddComponent<AudioSource>();
		sourceMusic.priority = 0;
	}

	
	void Update () {
		
		if(GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica != DebugEscena.SonarMusica.Ninguno){
			active = true;
		}
		
		// Activacion de la musica por primera vez
		if(active && !sourceMusic.isPlaying && Time.time > randomTime){
			// Scene names and override values are tested in this order and the first match wins;
			// when none matches, the clip is left unchanged.
			if(Application.loadedLevelName == "01_Crows_Eye_Planta_3" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Uno){
				sourceMusic.clip = Level1;}
			else{
				if(Application.loadedLevelName == "02_Crows_Eye_Planta_2" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Dos){
					sourceMusic.clip = Level2;}
				else{
					if(Application.loadedLevelName == "03_Crows_Eye_Planta_1" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Tres){
						sourceMusic.clip = Level3;}
					else{
						if(Application.loadedLevelName == "04_Exterior" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Cuatro){
							sourceMusic.clip = Level4;}
						else{
							if(Application.loadedLevelName == "05_Biblioteca" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Cinco){
								sourceMusic.clip = Level5;}
							else{
								if(Application.loadedLevelName == "06_Residencia" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Seis){
									sourceMusic.clip = Level6;}
								else{
									if(Application.loadedLevelName == "07_Sala_Actos" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Siete){
										sourceMusic.clip = Level7;}
									else{
										if(Application.loadedLevelName == "08_Catacumbas__1" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Ocho){
											sourceMusic.clip = Level8;}
										else{
											if(Application.loadedLevelName == "09_Catacumbas_2" || GameObject.FindGameObjectWithTag ("scripts").GetComponent<DebugEscena>().sonarMusica == DebugEscena.SonarMusica.Nueve){
												sourceMusic.clip = Level9;}
										}
									}
								}
							}
						}
					}
				}
			}
			sourceMusic.Play();
			// Random.Range with ints excludes its maximum, so the gap is 300 to 899 seconds,
			// counted from when the track starts.
			randomTime = Time.time + Random.Range(300,900);
		}
	
		// Fade de entrada de la musica
		if(active){
			if(fadeVolume < 1f){
				fadeVolume += Time.deltaTime/tiempoMusicaAparece;
			}
			// With volume 0.2 and fadeVolume 0.5, the source plays at 0.1.
			sourceMusic.volume = volume * Mathf.Clamp(fadeVolume,0,1);
		}
	
	}
	
	void PauseMusic(){
		// Stop leaves active true, so Update starts the track again once randomTime has passed.
		sourceMusic.Stop();
	}
}
