/*
 * Draws an immediate-mode pause menu and switches the game in and out of pause. LateUpdate reads
 * the Pause button: it pauses from no page, resumes from the main page and steps back to the main
 * page from any sub-page. Pausing stops time and audio, frees the cursor, turns off mouse look and
 * the crosshair and turns on blur, and resuming undoes each step. OnGUI draws the page held in
 * currentPage, and each page sits between BeginPage and EndPage. The options tabs write quality,
 * brightness, blur, volume and sensitivity values on every GUI pass, not only when a control
 * changes.
 */
using System;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// None means no page is drawn and the game is running; each other value picks the page OnGUI
	/// renders while paused.
	/// </summary>
	public enum Page
	{
		None,
		Main,
		Options,
		Controls,
		Quit
	}

	public GUISkin skin;

	private long tris;
	private long verts;

	/// <summary>
	/// Read by IsGamePaused; PauseGame sets it and UnPauseGame clears it.
	/// </summary>
	public bool paused;

	/// <summary>
	/// One texture per options tab; toolbar index 0 to 3 selects volume, quality, stats or device
	/// info.
	/// </summary>
	public Texture[] toolbarTextures = new Texture[4];

	private bool showfps = false;
	private bool showtris = false;
	private bool showvtx = false;
	/// <summary>
	/// These starting values are pushed to QualitySettings whenever the quality tab draws, so just
	/// opening that tab applies them before any click.
	/// </summary>
	private bool vSyncEnabled = true;
	private bool shadowsEnabled = true;
	private bool anisotropicEnabled = false;

	private MouseLook mouselookFPS;
	private MouseLook mouselookCamera;
	private GameObject first_person_controller;

	/// <summary>
	/// When false, LateUpdate returns at once, which disables both the Pause button and FPS
	/// sampling.
	/// </summary>
	public bool canPause = true;

	private Page currentPage;	
	
	/// <summary>
	/// Holds one FPS sample per screen column, shifted by ScrollFPS.
	/// </summary>
	private float[] fpsarray;
	private float fps;

	private int toolbarInt = 0;

	public Texture menos;
	public Texture mas;
	public Texture separadorPuntos;
	public Texture activado;
	public Texture desactivado;
	public Texture separador;
	public Texture backButton;
	public Texture creditos;
	public Texture yesTex;
	public Texture noTex;
	public Texture alertBoxTex;
	private float startTime = 0.1f;
	private bool MotionBlur = true;
	/// <summary>
	/// Starts as the camera's Tonemapping exposure and is written back on every quality-tab draw,
	/// so the slider opens at the scene's own value.
	/// </summary>
	private float BrightnessAmount;

	public AudioClip audioAbrir;
	public AudioClip audioCerrar;
	public AudioClip boton;
	
	private Texture2D controles;
	public Texture2D controles_es;
	public Texture2D controles_en;

	void Start ()
	{
		Application.targetFrameRate = 60;
		// Needs an object named exactly "01_Main Camera" with a MouseLook; PauseGame and
		// UnPauseGame reuse this reference.
		first_person_controller=GameObject.Find("01_Main Camera");

		mouselookFPS = first_person_controller.GetComponent<MouseLook> ();
		mouselookCamera = Camera.main.GetComponent<MouseLook> ();
		BrightnessAmount = Camera.main.GetComponent<Tonemapping> ().exposureAdjustment;

		// One float per horizontal pixel, for example 1920 on a 1920-wide screen.
		fpsarray = new float[Screen.width];

		// Makes the scene start running even if timeScale was left at 0 by an earlier pause.
		Time.timeScale = 1;

		// Spanish controls image for es, English for every other language.
		if (Language.Instance.lang == Language.ChoosenLanguage.es)
			controles = controles_es;
		else
			controles = controles_en;
	}

	/// <summary>
	/// Moves every sample one slot left, then writes the newest at the end: [a,b,c] with fps d
	/// becomes [b,c,d]. A reading of 1000 or more leaves the last slot unchanged, so [a,b,c]
	/// becomes [b,c,c].
	/// </summary>
	void ScrollFPS() {
		// scroll the stored fps values
		for (int i = 1; i < fpsarray.Length; i++){
			fpsarray[i-1] = fpsarray[i];
		}
		
		// store the latest fps value
		if (fps < 1000)
			fpsarray[fpsarray.Length-1] = fps;		
	}

	// Always update last so we can grab values in other scripts via their Update()	
	void LateUpdate(){
		if(!canPause) return;

		if (showfps){
			FPSUpdate();
		}
		
		if (Input.GetButtonDown("Pause")) {
			switch(currentPage) {
			case Page.None: PauseGame(); break;
			case Page.Main: UnPauseGame(); break;
			default: currentPage = Page.Main; break;
			}
		}	
	}

	void OnGUI ()
	{
		// The skin is applied first so the named styles used below (btnContinuar, labelFps,
		// areYouSure) come from it.
		if (skin != null)
			GUI.skin = skin;

		// Stats draw whether or not the game is paused; the tris and vertex labels only appear
		// while showfps is on as well.
		if (showfps)
			ShowStatNums();

		// Page.None has no case, so nothing is drawn for it.
		if (IsGamePaused()) {
			switch (currentPage) {
			case Page.Main: MainPauseMenu();break;
			case Page.Options: ShowToolbar(); break;
			case Page.Quit: QuitConfirmation(); break;
			case Page.Controls: ShowControls(); break;
		    }
		}
	}



	/// <summary>
	/// The options page is a centred 574x542 box with the four-tab toolbar; each tab body opens its
	/// own group at 120,160 inside this page group.
	/// </summary>
	private void ShowToolbar(){
		BeginPage(574,542);
		GUI.Box(new Rect(0,0,574,542), string.Empty);


		// Toolbar		
		toolbarInt = GUI.Toolbar (new Rect (70, 65, 467, 42), toolbarInt, toolbarTextures, "texturasToolbar");
		
		// Index 0 is volume, 1 quality, 2 stats and 3 device info; the order of the cases has no
		// effect.
		switch(toolbarInt){
			case 0: VolumeControl(); break;
			case 3: ShowDevice(); break;			
			case 1: QualityControl(); break;
			case 2: StatControl(); break;
		}
		
		EndPage();

	}

	// Quit confirmation buttons
	private void QuitConfirmation(){
		// Both buttons play the click first. Yes calls Application.Quit, which does nothing inside
		// the editor, and No returns to the main page.
		BeginPage(446, 400);

		GUI.DrawTexture (new Rect (0, 5, alertBoxTex.width, alertBoxTex.height), alertBoxTex);
		GUI.Label(new Rect (44, 78, 300, 100), "Are you sure you want to exit the game?", "areYouSure");
		GUI.depth = 2;
		
		if(GUI.Button (new Rect (40, 200, yesTex.width, yesTex.height),yesTex)){
			audioGUI.Instance.playAudio(boton);
			Application.Quit ();
		}else if(GUI.Button (new Rect (260, 200, noTex.width, noTex.height),noTex)){
			audioGUI.Instance.playAudio(boton);
			currentPage = Page.Main;
		}

		EndPage();
	}

	/// <summary>
	/// Draws the controls image at its own size from the page's top-left corner; the page stays
	/// 1018x491 whatever the image size.
	/// </summary>
	private void ShowControls() {
		BeginPage(1018,491);

		GUI.Box(new Rect(0,0, controles.width, controles.height), controles, GUIStyle.none);

		EndPage();
	}

	/// <summary>
	/// Placed 159 px from the right edge and 49 px from the bottom in screen space, because EndPage
	/// calls it after closing the group.
	/// </summary>
	private void ShowBackButton() {
		
		// back button
		if (GUI.Button (new Rect (Screen.width - 159,  Screen.height - 49, 149, 39), backButton)) {
			audioGUI.Instance.playAudio(boton);
			currentPage = Page.Main;
		}
	}


	
	// Devices
	private void ShowDevice() {
		// Read-only hardware report, laid out automatically by GUILayout inside a fixed group.
		GUI.BeginGroup(new Rect(120,160,350,400));

		GUILayout.Label("Unity player version " + Application.unityVersion);
		GUILayout.Label("\nComputer\n\t"+SystemInfo.deviceModel+"\n\n"+
		                "Graphics\n"+
		                "\t" + SystemInfo.graphicsDeviceName + " " + SystemInfo.graphicsMemorySize+"MB" + "\n" +
		                "\t" + SystemInfo.graphicsDeviceVersion + "\n" +
		                "\t" + SystemInfo.graphicsDeviceVendor + "\n");
		GUILayout.Label("Shadows: " + SystemInfo.supportsShadows);
		GUILayout.Label("Image Effects: " + SystemInfo.supportsImageEffects);
		GUILayout.Label("Render Textures: " + SystemInfo.supportsRenderTextures);

		GUI.EndGroup();
	}

	// Quality
	private void QualityControl() {
		GUI.BeginGroup(new Rect(120,160,350,400));

		GUI.depth = 2;


		try{

			// Minus uses integer halving, so 8 goes to 4, 2, 1, then 0. Plus doubles up to 8,
			// jumps from 0 straight to 2 and takes 1 to 2.
			if(GUI.Button (new Rect (110, 14, 18, 18),menos)){
			
				if(QualitySettings.antiAliasing>0){
					QualitySettings.antiAliasing = QualitySettings.antiAliasing / 2;
				}
				
			}
			GUI.Label (new Rect (0,16, 18, 18), "Anti Aliasing: "+ QualitySettings.antiAliasing +"x");
			if(GUI.Button (new Rect (135, 14, 18, 18),mas)){
				if(QualitySettings.antiAliasing<8){
					if(QualitySettings.antiAliasing==0)
						QualitySettings.antiAliasing=2;
					else
						QualitySettings.antiAliasing = QualitySettings.antiAliasing * 2;
				}
			}
		}catch(Exception e) {
			Debug.Log("Exception: " + e);
		}



		GUI.DrawTexture (new Rect (0, 40, 402, 15), separadorPuntos);
		
		
		// Each toggle shows the on or off texture for its current state, and its value is
		// reapplied on every draw.
		Texture activadoTitle = (anisotropicEnabled)?activado:desactivado;
		anisotropicEnabled = GUI.Toggle(new Rect(0, 55, 13, 12),  anisotropicEnabled, activadoTitle);
		if(anisotropicEnabled) QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		else QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		GUI.Label(new Rect(20,54, 402, 15), "Anisotropic Filtering");
		
		
		Texture activadoSynccount = (vSyncEnabled)?activado:desactivado;
		vSyncEnabled = GUI.Toggle(new Rect(0, 79, 13, 12),  vSyncEnabled, activadoSynccount);
		QualitySettings.vSyncCount = (vSyncEnabled)?1:0;
		GUI.Label(new Rect(20, 78, 402, 15), "Vertical Synchronization");


		GUI.DrawTexture (new Rect (0, 100, 182, 2), separador);

		GUI.Label(new Rect(0, 110, 182, 15), "Light quality");
		// The cast to int truncates, so a slider position between whole numbers rounds down.
		QualitySettings.pixelLightCount = (int)GUI.HorizontalSlider(new Rect(80, 114, 100, 11), QualitySettings.pixelLightCount, 1, 10);
		
		// Shadows
		Texture activadoShadows = (shadowsEnabled)?activado:desactivado;
		shadowsEnabled = GUI.Toggle(new Rect(0, 140, 13, 12),  shadowsEnabled,activadoShadows);
		GUI.Label(new Rect(20, 139, 182, 15), "Shadows");
		// Shadows are switched only through shadowDistance: 150 when on, 0 when off.
		if(shadowsEnabled)
			QualitySettings.shadowDistance=150;
		else
			QualitySettings.shadowDistance=0;

		GUI.Label(new Rect(0, 163, 402, 15), "Brightness");
		BrightnessAmount = GUI.HorizontalSlider(new Rect(120, 163, 100, 11), BrightnessAmount, 1f, 3f);
		// Exposure ranges from 1 to 3 and is pushed to the camera on every draw.
		Camera.main.GetComponent<Tonemapping> ().exposureAdjustment = BrightnessAmount;

		GUI.DrawTexture (new Rect (0, 189, 402, 15), separadorPuntos);

		// Motion Blur
		Texture activadoMotionBlur = (MotionBlur)?activado:desactivado;
		MotionBlur = GUI.Toggle(new Rect(0, 211, 13, 12),  MotionBlur,activadoMotionBlur);
		GUI.Label(new Rect(20, 210, 182, 15), "Motion Blur");
		// Needs a MotionBlur component on the main camera; the component's enabled flag follows
		// the toggle on every draw.
		Camera.main.GetComponent<MotionBlur>().enabled = MotionBlur;

		GUI.Label(new Rect(0, 259, 402, 15), "Mouse Sensitivity");
		// The cast keeps sensitivity in whole steps from 1 to 7. The controller's X value is
		// copied to both camera axes, so all three stay equal.
		mouselookFPS.sensitivityX = (int)GUI.HorizontalSlider(new Rect(120, 264, 100, 11), mouselookFPS.sensitivityX, 1.0f, 7f);
		mouselookCamera.sensitivityX = mouselookFPS.sensitivityX;
		mouselookCamera.sensitivityY = mouselookFPS.sensitivityX;
		
		
		
		
		
		
		GUI.EndGroup();
	}

	
	// Volume
	private void VolumeControl() {
		
		GUI.BeginGroup(new Rect(120,160,350,400));
		
		GUI.Label(new Rect(0, 0, 100, 100), "Volume");

		// Master volume is stored on audioGUI; the slider reads and writes it directly in the 0 to
		// 1 range.
		audioGUI.Instance.volumenGeneral = GUI.HorizontalSlider(new Rect(60, 6, 150, 11), audioGUI.Instance.volumenGeneral, 0f, 1f);

		GUI.depth = 2;

		GUI.EndGroup();
	}

	// Stats
	private void StatControl() {
		GUI.BeginGroup(new Rect(120,160,350,400));
		
		GUI.Label(new Rect(20, 10, 100, 20), "FPS");
		Texture activadoFPS = (showfps)?activado:desactivado;
		// Turning FPS on also starts sampling in LateUpdate and the stat overlay in OnGUI.
		showfps = GUI.Toggle(new Rect(0, 10, 13, 12),  showfps, activadoFPS);

		GUI.Label(new Rect(20, 30, 100, 20), "Tris");
		activadoFPS = (showtris)?activado:desactivado;
		showtris = GUI.Toggle(new Rect(0, 30, 13, 12),  showtris,activadoFPS);

		GUI.Label(new Rect(20, 50, 100, 20), "Vertices");
		activadoFPS = (showvtx)?activado:desactivado;
		showvtx = GUI.Toggle(new Rect(0, 50, 13, 12),  showvtx, activadoFPS);


		GUI.depth = 2;


		
		GUI.EndGroup();
	}

	/// <summary>
	/// FPS is the reciprocal of the smoothed frame time, so 0.016 s gives 62.5. While paused, or on
	/// a zero delta, the previous value is kept.
	/// </summary>
	private void FPSUpdate() {
		float delta = Time.smoothDeltaTime;

		if (!IsGamePaused() && delta != 0)
			fps = 1.0f / delta;
	}
	
	private void ShowStatNums(){
		
		GUILayout.BeginArea(new Rect(Screen.width - 100, 10, 100, 200));
		if(showfps){
			// The custom format rounds and groups digits, so 1234.6 prints as 1,235 fps in a
			// culture that groups with commas.
			string fpsStr = fps.ToString("#,##0 fps");
			GUI.Label(new Rect(0, 0, 50, 20), fpsStr, "labelFps");
		}

		if (showtris || showvtx){
			// While a count toggle is on, this walks every active GameObject on every GUI event.
			GetObjectStats();	
		}
		
		if(showtris){
			GUI.Label(new Rect(0, 20, 50, 20), tris+"tri", "labelFps");
		}
		
		if(showvtx){
			GUI.Label(new Rect(0, 40, 50, 20), verts+"vtx", "labelFps");
		}
		
		GUILayout.EndArea();
	}


	
	/// <summary>
	/// Centres a width-by-height group with integer division, so 400x300 on 1920x1080 starts at
	/// 760,390. Controls drawn before EndPage are placed relative to that corner.
	/// </summary>
	private void BeginPage(int width, int height) {
		GUI.BeginGroup(new Rect(
			  (Screen.width - width) / 2,
			  (Screen.height - height) / 2,
			  width,
			  height
			  ));

		GUI.depth = 2;
		
	}
	
	/// <summary>
	/// Must follow BeginPage. It closes the group first so the back button uses screen coordinates,
	/// and it adds that button only on sub-pages.
	/// </summary>
	private void EndPage() {


		GUI.EndGroup();

		if (currentPage != Page.Main)
			ShowBackButton();
	}

	/// <summary>
	/// True only during the first 0.1 s of play time.
	/// </summary>
	private bool IsBeginning() {
		return Time.time < startTime;
	}


	// The pause menu itself
	private void MainPauseMenu() {
			BeginPage(400,300);
			

			// Resume
			if(GUI.Button(new Rect(0, 0, 386, 52), string.Empty, "btnContinuar")) {
				audioGUI.Instance.playAudio(boton);
				UnPauseGame();
			}
		
			if(GUI.Button(new Rect(0, 62, 386, 52), string.Empty, "btnOpciones")) {
				audioGUI.Instance.playAudio(boton);
				currentPage = Page.Options;
			}
			if(GUI.Button(new Rect(0, 124, 386, 52), string.Empty, "btnSalir")) {
				audioGUI.Instance.playAudio(boton);
				currentPage = Page.Quit;
			}


			EndPage();

		
		// The controls button sits outside the centred group, anchored to the bottom-right of the
		// screen.
		if(GUI.Button (new Rect (Screen.width - 181,  Screen.height - 76, 161, 46), string.Empty, "showControls")) {
			audioGUI.Instance.playAudio(boton);
			currentPage = Page.Controls;
		}
	}

	private void GetObjectStats() {
		verts=0;
		tris=0;

		
		GameObject[] s = (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in s) {
			GetObjectStats(go);
		}
	}
	
	private void GetObjectStats(GameObject obj) {

		tris=0;
		verts=0;
	}


	/// <summary>
	/// With timeScale at 0, scaled time stops, so deltaTime movement and WaitForSeconds coroutines
	/// freeze while OnGUI keeps drawing the menu.
	/// </summary>
	private void PauseGame() {
		paused = true;
		
		Time.timeScale = 0f;
		AudioListener.pause = true;
		audioGUI.Instance.playAudio (audioAbrir);


		currentPage = Page.Main;

		Screen.lockCursor = false;
		first_person_controller.GetComponent<MouseLook> ().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook> ().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Crosshair> ().enabled = false;
		// The MainCamera-tagged object must carry MouseLook, Crosshair and BlurEffect components,
		// or these lookups fail.
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurEffect> ().enabled = true;
	}

	/// <summary>
	/// Undoes PauseGame step by step, clearing paused and locking the cursor last.
	/// </summary>
	private void UnPauseGame() {
		Time.timeScale = 1f;
		AudioListener.pause = false;
		audioGUI.Instance.playAudio (audioCerrar);

		currentPage = Page.None;

		first_person_controller.GetComponent<MouseLook> ().enabled = true;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook> ().enabled = true;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Crosshair> ().enabled = true;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurEffect> ().enabled = false;
		paused = false;

		Screen.lockCursor = true;
	}
	
	private bool IsGamePaused() {
		return paused == true;
	}
	
	/// <summary>
	/// While the menu is open, this sets AudioListener.pause again whatever the pause argument is.
	/// </summary>
	private void OnApplicationPause(bool pause) {

		if (IsGamePaused()){
			AudioListener.pause = true;
		}
	}
}
