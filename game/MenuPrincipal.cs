/*
 * Runs the main menu. The screen starts black and fades in after 1.5 seconds while the camera
 * animation plays. Space or escape skips to a fixed camera pose and lets the menu fade in; the
 * menu also fades in by itself after 15 seconds. Buttons start the game, load the credits or quit.
 * Two drop-downs choose the voice and subtitle language, which are saved to PlayerPrefs once the
 * first level is requested.
 */
using UnityEngine;
using System.Collections;

public class MenuPrincipal : MonoBehaviour {
	public Vector3 cameraPosition;
	public Quaternion cameraRotation;
	public GUISkin skin;
	public Texture continuar;
	public Texture opciones;
	public Texture creditos;
	public Texture salir;
	public Texture yesTex;
	public Texture noTex;
	public Texture alertBoxTex;
	public Texture Logo;
	
	bool ShowCredits;
	/// <summary>
	/// Alpha for the whole menu GUI; it starts at 0, so the menu stays hidden until Update raises
	/// it.
	/// </summary>
	Color color = new Color(1,1,1,0);
	bool spacePressed = false;
	GameObject scripts;
	bool alphaStartGame;
	
	//Languaje Settings
	bool mostrarListaLang,mostrarListaSub;
	int subtitles;
	int lang;
	
	void Start() {
		// The inspector rotation is replaced by the camera's starting rotation, which the skip on
		// space or escape restores.
		cameraRotation = transform.rotation;
		Screen.showCursor = true;
		Screen.lockCursor = false;
		Time.timeScale = 1;
		// Forces the overlay fully black so the delayed fade in Wait can clear it over 4 seconds.
		transform.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0,0,0,1));
		StartCoroutine(Wait());
	}
	
	IEnumerator Wait() {
		yield return new WaitForSeconds(1.5f);
		transform.GetComponent<CameraFade>().StartFade(new Color(0,0,0,0),4f);
	}
	
	void Update() {
		// Once the game is starting, the menu fades out by 0.05 per frame, overriding both fade-in
		// branches.
		if(alphaStartGame) color.a-=0.05f;
		else {
			if(Time.timeSinceLevelLoad > 15 && color.a != 1) {
				// After 15 seconds alpha tracks elapsed time: 15.5 s gives 0.5 and 16 s gives 1. A
				// value that overshoots past 1 is left unchanged.
				if(color.a<1) color.a = Time.timeSinceLevelLoad - 15;
			}
			else {
				// Before 15 seconds, a skip fades the menu in by 0.1 per frame, so it reaches full
				// alpha in about ten frames.
				if(spacePressed && color.a<1) color.a += 0.1f;
			}
		}
		if(Input.GetKeyDown("space") || Input.GetKeyDown("escape")) {
			// Only the first press stops the animation and snaps the camera into place; later
			// presses change nothing.
			if(!spacePressed) {
				GetComponent<Animation>().Stop();
				transform.position = cameraPosition;
				transform.rotation = cameraRotation;
				spacePressed = true;
			}
		}
	}
	
	void OnGUI() {
		GUI.skin = skin;
		GUI.color = color;
		GUI.DrawTexture(new Rect(67,25,Logo.width/2,Logo.height/2),Logo,ScaleMode.ScaleToFit);
		GUI.BeginGroup(new Rect(50,Screen.height-240,400,400));
			GUI.depth = 2;
			// GUILayout stacks the buttons in order inside the group; the second argument names
			// the skin style to use.
			if(GUILayout.Button("start","start")) {
				StartGame();
			}
			if(GUILayout.Button("creditos","creditos")) {
				Application.LoadLevel("Creditos");
			}
			if(GUILayout.Button("salir","salir")) {
				Application.Quit();
			}
		GUI.EndGroup();
		if(ShowCredits) {
			GUI.BeginGroup(new Rect(Screen.width - 500,50,446,180));
			GUI.DrawTexture(new Rect(0,5,alertBoxTex.width,alertBoxTex.height),alertBoxTex);
			GUI.color = Color.black;
			GUI.Label(new Rect(40,70,300,100),"A Studio production \nwww.studio.example");
			GUI.color = Color.white;
			GUI.EndGroup();
		}
		
		#region LANGUAJE
		Rect rect = new Rect(Screen.width-550,Screen.height-105,280,27);
		if(GUI.Button(rect,string.Empty,"language")) {
			mostrarListaLang =!mostrarListaLang;
		}
		if(lang==0)
			GUI.Label(rect, "Voices: English");
		else
			GUI.Label(rect, "Voces: Spanish");
		// Moving the mouse out of this area closes the list. The area spans from 159 to 78 pixels
		// above the bottom, covering both 27-pixel rows at 132 and 105.
		if(!new Rect(Screen.width-550,Screen.height-159,280,81).Contains(Event.current.mousePosition))
			mostrarListaLang=false;
		if(mostrarListaLang) {
			// The upper row offers the other language and the lower row, drawn over the closed
			// button, repeats the current one. Clicking the upper row switches the language;
			// clicking the lower row keeps it.
			if(lang==0) {
				if(GUI.Button(new Rect(Screen.width-550,Screen.height-132,280,27),string.Empty,"language-open1")) {
					lang=1;
					mostrarListaLang=false;
				}
				GUI.Label(new Rect(Screen.width-550,Screen.height-132,280,27), "Voces: Spanish");
				if(GUI.Button(new Rect(Screen.width-550,Screen.height-105,280,27),string.Empty,"language-open2")) {
					lang=0;
					mostrarListaLang=false;
				}
				GUI.Label(new Rect(Screen.width-550,Screen.height-105,280,27), "Voices: English");
			} else {
				if(GUI.Button(new Rect(Screen.width-550,Screen.height-132,280,27),string.Empty,"language-open1")) {
					lang=0;
					mostrarListaLang=false;
				}
				GUI.Label(new Rect(Screen.width-550,Screen.height-132,280,27), "Voices: English");
				if(GUI.Button(new Rect(Screen.width-550,Screen.height-105,280,27),string.Empty,"language-open2")) {
					lang=1;
					mostrarListaLang=false;
				}
				GUI.Label(new Rect(Screen.width-550,Screen.height-105,280,27), "Voces: Spanish");
			}
		}
		// The subtitle selector mirrors the voice selector 250 pixels further right and stores its
		// choice in subtitles.
		Rect rectSub = new Rect(Screen.width-300,Screen.height-105,280,27);
		if(GUI.Button(rectSub,string.Empty,"language")) {
			mostrarListaSub =!mostrarListaSub;
		}
		if(subtitles==0)
			GUI.Label(rectSub, "Text: English");
		else
			GUI.Label(rectSub, "Textos: Spanish");
		if(!new Rect(Screen.width-300,Screen.height-159,280,81).Contains(Event.current.mousePosition))
			mostrarListaSub=false;
		if(mostrarListaSub) {
			if(subtitles==0) {
				if(GUI.Button(new Rect(Screen.width-300,Screen.height-132,280,27),string.Empty,"language-open1")) {
					subtitles=1;
					mostrarListaSub=false;
				}
				GUI.Label(new Rect(Screen.width-300,Screen.height-132,280,27), "Textos: Spanish");
				if(GUI.Button(new Rect(Screen.width-300,Screen.height-105,280,27),string.Empty,"language-open2")) {
					subtitles=0;
					mostrarListaSub=false;
				}
				GUI.Label(new Rect(Screen.width-300,Screen.height-105,280,27), "Text: English");
			} else {
				if(GUI.Button(new Rect(Screen.width-300,Screen.height-132,280,27),string.Empty,"language-open1")) {
					subtitles=0;
					mostrarListaSub=false;
				}
				GUI.Label(new Rect(Screen.width-300,Screen.height-132,280,27), "Text: English");
				if(GUI.Button(new Rect(Screen.width-300,Screen.height-105,280,27),string.Empty,"language-open2")) {
					subtitles=1;
					mostrarListaSub=false;
				}
				GUI.Label(new Rect(Screen.width-300,Screen.height-105,280,27), "Textos: Spanish");
			}
		}
		#endregion
	}
	
	void StartGame() {
		alphaStartGame = true;
		GetComponent<CameraFade>().StartFade(Color.black,1);
		// The 2-second wait lets the 1-second fade to black and the menu fade-out finish before
		// the level loads.
		StartCoroutine(ChangeLevel(2,"0_Pasillo_Oscuro"));
	}
	
	IEnumerator ChangeLevel(float waitTime, string levelId) {
		yield return new WaitForSeconds(waitTime);
 		Application.LoadLevel(levelId);
		// Both settings are stored as 0 for English and 1 for Spanish, matching the labels drawn
		// above.
		PlayerPrefs.SetInt("subtitles",subtitles);
		PlayerPrefs.SetInt("lang",lang);
	}
}
