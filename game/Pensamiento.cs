/*
 * Shows its thought once: the first call adds a ShowText to the main camera with this text and the
 * current time, and later calls do nothing.
 */
using UnityEngine;

public class Pensamiento : MonoBehaviour {
	public bool mostrado;
	public string pensamiento;
	
	public void mostrarPensamiento() {
		if(!mostrado) {
			ShowText shTxt = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ShowText>();
			shTxt.title = pensamiento;
			shTxt.timeAppear = Time.time;
			mostrado = true;
		}
	}
}
