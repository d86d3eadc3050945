/*
 * Shows texto centered, 80 pixels above the bottom of the screen, between timeAppear and
 * timeDisappear. It is hidden while the game is paused, and the component removes itself once
 * timeDisappear is reached.
 */
using UnityEngine;

public class Subtitulos : MonoBehaviour {
	public string texto;
	public float timeAppear = -100f;
	public float timeDisappear = -100f;
	
	private GUISkin guiskin;
	private PauseMenu pausemenu;
	private Vector2 sizeOfLabel;

	void Awake(){
		pausemenu = GameObject.FindGameObjectWithTag ("scripts").GetComponent<PauseMenu>();
	}
	
	// Use this for initialization
	void Start () {
		guiskin = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().guiskin;
	}
	
	// Update is called once per frame
	void Update () {
		// Clearing texto outside the time window is what stops OnGUI from drawing it.
		if(Time.time < timeAppear || Time.time > timeDisappear){
			texto = null;
		}
		
		if(Time.time >= timeDisappear){
			Destroy(this);
		}
	}

	void OnGUI(){
		// A very negative depth draws this label above GUI drawn with higher depths.
		GUI.depth = -1000;
		if (texto != null && !pausemenu.paused) {
			GUI.skin = guiskin;
			sizeOfLabel = GUI.skin.GetStyle("subtitulo").CalcSize (new GUIContent(texto));
			GUI.Label (new Rect((Screen.width - sizeOfLabel.x)/2, Screen.height - 80, sizeOfLabel.x, sizeOfLabel.y), texto,"subtitulo");
		}
	}
}
