/*
 * Starts loading the 0_Pasillo_Oscuro scene asynchronously and, while it loads, draws the
 * LoadingScreen texture over the whole screen.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
	public Texture2D LoadingScreen;
	
	void Start() {
		Application.LoadLevelAsync("0_Pasillo_Oscuro");
	}
	
	void OnGUI() {
		GUIStyle disabledStyle = new GUIStyle("box");
		disabledStyle.padding = new RectOffset(0,0,0,0);
		disabledStyle.normal.background = LoadingScreen;
		
		GUI.Box (new Rect (0,0,Screen.width,Screen.height), string.Empty, disabledStyle);
	}
}
