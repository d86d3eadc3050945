/*
 * Shows a timed, multicolored message near the bottom of the screen. It is fully visible for 4
 * seconds after timeAppear, fades out over the next second, and removes itself after 10 seconds.
 * Update sets the alpha in newColor, and OnGUI draws with it. Several ShowText components on one
 * object stack up: each time their count grows, every one moves down 28 pixels, and one that
 * reaches 112 is destroyed. Pausing sets timeAppear to -100, which hides the text and then
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class ShowText : MonoBehaviour {
	public float timeAppear = -100f;
	public string title;
	bool fade = false;
	Color newColor = new Color (0.5f, 0.5f, 0.5f, 0f);
	private int pixels;
	private PauseMenu pausemenu;
	private int YPosition;
	private int lastLength;

	void Awake(){
		pausemenu = GameObject.FindGameObjectWithTag ("scripts").GetComponent<PauseMenu>();
	}

	// Use this for initialization
	void Start () {
		YPosition = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (pausemenu.paused) {
			timeAppear = -100f;		
		}

		if (Time.time >= timeAppear && Time.time <= (timeAppear + 4f))
		{
			fade = false;
			newColor = new Color(0.5f,0.5f,0.5f,1f);
		}
		else if (Time.time > (timeAppear + 4f) && Time.time < (timeAppear + 5f))
		{
			if (!fade)
			{
				fade = true;
				StartCoroutine(FadeTo(1f,0f,1f));
			}
		}
		else
		{
			fade = false;
			newColor = new Color(0.5f,0.5f,0.5f,0f);
		}
		// Destruir text si han pasado 10 segundos
		if (Time.time > (timeAppear + 10f))
		{
			Destroy (this);
		}

		// A new component also counts itself on its first frame, because lastLength starts at 0,
		// so it starts at 28 rather than 0.
		if (this.GetComponents<ShowText>().Length > lastLength){
			YPosition += 28;
		}
		if (YPosition >= 112) {
			Destroy(this);
		}
		lastLength = this.GetComponents<ShowText>().Length;
	}
	IEnumerator FadeTo(float aValue, float bValue, float aTime) {
		for (float t = 0f; t < 1; t += Time.deltaTime/aTime) {
			newColor = new Color(0.5f,0.5f,0.5f, Mathf.Lerp(aValue, bValue, t));
			yield return null;
		}
	}
	
	void OnGUI(){
		string auxString = title+"---";
		// Splitting on the single character '-' makes the title alternate text pieces and "r,g,b"
		// color fields. For example, "Hi -1,0,0- red" splits into "Hi ", "1,0,0", " red", and then
		// three empty fields. The appended dashes add the empty trailing fields that let the bound
		// words.Length - 1 still reach the last text piece.
		string[] words = auxString.Split("---"[0]);
		GUISkin myGUISkin = GameObject.FindGameObjectWithTag ("scripts").GetComponent<Inventory>().guiskin;
		GUI.skin = myGUISkin;
		GUI.color = newColor;
		float sizeOfWord = 0;
		// Even indexes are drawn. The odd field before each one sets GUI.contentColor only when it
		// is not empty, so an empty field keeps the previous color.
		for (int i = 0; i < words.Length - 1; i += 2) {
			if (i == 0) {
				GUI.Label (new Rect((Screen.width/2 - 130),Screen.height - 250 + YPosition,600,200), words[i],"showtext");
				// Subtracting 133 places the next piece at Screen.width/2 + width - 133. That is 3
				// pixels left of where the first piece ends, because the first piece starts at
				// Screen.width/2 - 130.
				sizeOfWord += myGUISkin.GetStyle("showtext").CalcSize(new GUIContent(words[i])).x - 133;
			} else {
				if(words[i-1] != string.Empty){
					string[] arrayColorText = words[i-1].Split(","[0]);
					GUI.contentColor = new Color(float.Parse(arrayColorText[0]),float.Parse(arrayColorText[1]),float.Parse(arrayColorText[2]),1f);
				}
				GUI.Label (new Rect((Screen.width/2 + sizeOfWord),Screen.height - 250 + YPosition,600,200), words[i],"showtext");
				sizeOfWord += myGUISkin.GetStyle("showtext").CalcSize(new GUIContent(words[i])).x;
			}
		}
	}
}
