/*
 * Draws the text field as a small, half-transparent white label at the top-left.
 */
using UnityEngine;

public class DemoAlphaText : MonoBehaviour {
	public string text;
	
	void OnGUI() {
		GUI.depth = 4;
		GUIStyle s = new GUIStyle(GUI.skin.label);
		s.fontSize = 10;
		s.normal.textColor = new Color(1,1,1,0.5f);
		GUI.Label(new Rect(5,5,600,200),text,s);
	}	
}
