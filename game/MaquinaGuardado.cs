/*
 * Runs a save-station panel that opens when something else sets the public activate flag and
 * closes through the exit flag. Update opens the panel once: it freezes time and turns off mouse
 * look, pausing and the inventory. LateUpdate input or the Back button requests closing, and
 * Update then restores all of these. OnGUI draws the panel while activate is true.
 */
using UnityEngine;

public class MaquinaGuardado : MonoBehaviour {
	
	public Texture2D maquinaGUI;
	public Texture2D saveBtn;
	public Texture2D loadBtn;
	public Texture2D backBtn;
	public GUISkin guiskin;
	public bool activate;
	private bool inventory;
	private bool exit;
	public AudioClip coinSound;
	/// <summary>
	/// Keeps the opening sound and freeze from repeating every frame while activate stays true; the
	/// close sequence resets it.
	/// </summary>
	private bool oneTime = true;
		
	void Start(){
		inventory = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().activate;
	}
			
	void Update () {	
		inventory = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().activate;
		if(activate && !inventory && oneTime){
			// While the pause menu is paused, opening is skipped and retried on each later frame.
			if(GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().paused  == true)
				return;
			
			audio.PlayOneShot(coinSound);
			Time.timeScale = 0;
			activate = true;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = false;
			GameObject.FindGameObjectWithTag("Player").GetComponent<MouseLook>().enabled = false;
			GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().canPause = false;
			GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = false;
			Screen.lockCursor = false;
			oneTime = false;
		}
		// exit is only a request, set in LateUpdate or OnGUI and applied on the next Update.
		if(exit){
			activate = false;
			exit = false;
			Time.timeScale = 1;
			activate = false;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = true;
			GameObject.FindGameObjectWithTag("Player").GetComponent<MouseLook>().enabled = true;
			GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().canPause = true;
			GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = true;
			Screen.lockCursor = true;
			oneTime = true;
		}
	}
	
	void LateUpdate(){
		if(GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().paused  == true)
			return;
		
		if(Input.GetButtonDown("Pause") || Input.GetButtonDown("Inventory")){
			if(activate){
				exit = true;
			}
		}
	}
		
	void OnGUI(){
		GUI.depth = 0;
		GUI.skin = guiskin;
				
		if(activate == true){
			// The panel is scaled to 1/1.2 and centred: a 600-pixel texture becomes 500 wide, at x
			// = (1280 - 500) / 2 = 390 on a 1280-wide screen.
			GUI.Box(new Rect((Screen.width - (maquinaGUI.width/1.2f))/2, 10, maquinaGUI.width/1.2f, maquinaGUI.height/1.2f), maquinaGUI);
			Inventory inventario = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>();
			if(GUI.Button(new Rect((Screen.width - (saveBtn.width*0.9f))/2, 230, saveBtn.width*0.9f, saveBtn.height*0.9f), saveBtn)){
				inventario.GuardarItems();
				inventario.GuardarCollItems();
			}
			if(GUI.Button(new Rect((Screen.width - (loadBtn.width*0.9f))/2, 290, loadBtn.width*0.9f, loadBtn.height*0.9f), loadBtn)){
				inventario.CargarItems();
				inventario.CargarCollItems();
			}
			if(GUI.Button(new Rect((Screen.width - backBtn.width)/2, 380, backBtn.width, backBtn.height),backBtn)){
				exit = true;
			}
		}
	}
}
