/*
 * Keeps the global listener volume at the product of two 0–1 sliders. UI sounds play through one
 * AudioSource on the main camera, reachable through the static Instance.
 */
using UnityEngine;

//Script que da play a los sonidos que estaban en UI
public class audioGUI : MonoBehaviour {
	
	AudioSource audio;
	[Range(0f,1f)]
	public float volumenGeneral = 1f;
	[Range(0f,1f)]
	public float volumenEmpezarLvl = 1f;
	
	public static audioGUI Instance{get;private set;}
	
	void Awake(){
		Instance = this;
	}
	
	void Update () {
		AudioListener.volume = volumenGeneral * volumenEmpezarLvl;
		if(audio != null) {
			if(!audio.isPlaying) {
				Destroy(audio);
			}
		}
	}
	
	public void playAudio(AudioClip audioclip){
		// Only one sound plays at a time, because each call removes the previous source before
		// adding a new one.
		Destroy(audio);
		audio = Camera.main.gameObject.AddComponent<AudioSource>();
		audio.ignoreListenerPause = true;
		audio.clip = audioclip;
		audio.Play ();
	}
}
