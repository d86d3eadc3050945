/*
 * Plays the splash movie full screen with the cursor hidden and no label padding. It loads 00_Menu
 * after seven seconds, or as soon as space or escape is pressed.
 */
using UnityEngine;
using System.Collections;

public class videoSplashScreen : MonoBehaviour {
	public MovieTexture VideoSplash; 
	
	void OnGUI(){
		GUI.skin.label.padding.left = 0;
		GUI.skin.label.padding.bottom = 0;
		GUI.skin.label.padding.right = 0;
		GUI.skin.label.padding.top = 0;

		Screen.showCursor = false;
		VideoSplash.Play();
		GUI.Label(new Rect(0,0,Screen.width,Screen.height),VideoSplash);
		StartCoroutine(FinishSplash(7));
	}
	
	IEnumerator FinishSplash(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("00_Menu");
	}

	void Update(){
		if(Input.GetKeyDown("space") || Input.GetKeyDown("escape")){
			Application.LoadLevel("00_Menu");
		}
	}
}
