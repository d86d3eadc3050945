/*
 * Adds its own AudioSource in Start; Sonido then swaps in and plays a clip, and PararSonido stops
 * it.
 */
using UnityEngine;

public class Teaser3 : MonoBehaviour {
	
	AudioSource KansasSource;
	// Use this for initialization
	void Start () {
		KansasSource = transform.gameObject.AddComponent<AudioSource>();
	}
	
	public void Sonido (AudioClip AudioKansas){
	KansasSource.clip = AudioKansas;
	KansasSource.Play();
	}

	public void PararSonido(){
		KansasSource.Stop ();
	}
}
