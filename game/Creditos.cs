/*
 * Scrolls the credits text up at 50 pixels per second, with the logo above it, starting just below
 * the screen's bottom edge. Pressing Pause or waiting 70 seconds returns to the menu.
 */
using UnityEngine;

public class Creditos : MonoBehaviour {
	[Multiline]
	private string creditos;
	public GUISkin skin;
	public Texture2D logo;
	public float altura;
	float tiempo;
	
	void Awake() {
		TextAsset t = (TextAsset)Resources.Load("Creditos");
		creditos = t.text;
	}
	
	void OnGUI() {
		GUI.skin = skin;
		GUI.Box(new Rect((Screen.width - 350)/2,altura + Screen.height,350,150),logo,GUIStyle.none);
		// The text starts 20 pixels below the top of the logo box.
		GUI.Label(new Rect(0,20 + altura + Screen.height,Screen.width,Screen.height),creditos,"creditosText");
	}
	
	void Update() {
		if(Input.GetButtonDown("Pause")) {
			Application.LoadLevel("00_Menu");
		}
		altura -= Time.deltaTime * 50;
		tiempo += Time.deltaTime;
		if(tiempo >= 70) {
			Application.LoadLevel("00_Menu");
		}
	}
}
