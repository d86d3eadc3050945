using UnityEngine;

//Sonidos de eventos que suenan en la camara (el gusano los usa al saltar a la cara)
public class SoundEvent : MonoBehaviour {

	public AudioClip[] sonidos;

	//Suena el sonido n de la lista
	public void sound(int n){
		audio.clip = sonidos[n];
		audio.Play();
	}

	public void StopSound(){
		audio.Stop();
	}
}
