/*
 * Reads out an eight-digit counter one clip per digit, then plays musica. After musica it adds one
 * to the counter and reads out the new number.
 */
using UnityEngine;

public class RadioExperimento : MonoBehaviour {

	private AudioSource audio;
	public AudioClip[] sonido;
	public AudioClip musica;
	private int numeros;
	private int lastReproduccion;
	private int[] numeroSplit = new int[8];
	private int cantidadDeReproducciones = 10512379;

	void Start () {
		audio = gameObject.AddComponent<AudioSource>();
		audio.loop = false;
	}
	
	void Update () {
		// The digits are worked out only when the counter changes; 10512379 gives
		// [9,7,3,2,1,5,0,1], lowest digit first. Only the lowest eight digits are kept.
		if(lastReproduccion != cantidadDeReproducciones){
			numeroSplit[0] = cantidadDeReproducciones % 10;
			numeroSplit[1] = (cantidadDeReproducciones % 100 - numeroSplit[0]) / 10;
			numeroSplit[2] = (cantidadDeReproducciones % 1000 - numeroSplit[1] - numeroSplit[0]) / 100;
			numeroSplit[3] = (cantidadDeReproducciones % 10000 - numeroSplit[2] - numeroSplit[1] - numeroSplit[0]) / 1000;
			numeroSplit[4] = (cantidadDeReproducciones % 100000 - numeroSplit[3] - numeroSplit[2] - numeroSplit[1] - numeroSplit[0]) / 10000;
			numeroSplit[5] = (cantidadDeReproducciones % 1000000 - numeroSplit[4] - numeroSplit[3] - numeroSplit[2] - numeroSplit[1] - numeroSplit[0]) / 100000;
			numeroSplit[6] = (cantidadDeReproducciones % 10000000 - numeroSplit[5] - numeroSplit[4] - numeroSplit[3] - numeroSplit[2] - numeroSplit[1] - numeroSplit[0]) / 1000000;
			numeroSplit[7] = (cantidadDeReproducciones % 100000000 - numeroSplit[6] - numeroSplit[5] - numeroSplit[4] - numeroSplit[3] - numeroSplit[2] - numeroSplit[1] - numeroSplit[0]) / 10000000;
			lastReproduccion = cantidadDeReproducciones;
		}
		if(!audio.isPlaying && Time.timeScale != 0){
			if(numeros > 7){
				audio.clip = musica;
				audio.Play();
				print(Time.time);
			}else{
				// 7 - numeros plays the highest digit first. sonido is indexed by digit, so it
				// needs a clip for each digit that can appear.
				audio.clip = sonido[numeroSplit[7-numeros]];
				numeros++;
				audio.Play();
			}
		}
		if(audio.clip == musica){
			// Stopping 0.2 s before the end resets numeros, so the next idle frame starts the new
			// number.
			if(audio.time >= audio.clip.length - 0.2f){
				audio.Stop();
				numeros = 0;
				cantidadDeReproducciones += 1;
			}
		}
	}
}
