/*
 * Plays the VideoFinal movie full screen and loads scene index 1 ten seconds after the first GUI
 * pass.
 */
using UnityEngine;
using System.Collections;

public class videoFinal : MonoBehaviour {
	public MovieTexture VideoFinal; 
	
	void OnGUI(){
		VideoFinal.Play();
		GUI.Label(new Rect(0,0,Screen.width,Screen.height),VideoFinal);
		StartCoroutine(FinishVideo(10));
	}
	
	IEnumerator FinishVideo(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel(1);
	}
}
