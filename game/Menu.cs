/*
 * Main menu: a centred box with Jugar, which loads scene index 1 and locks the cursor, and Salir,
 * which quits.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public int gui_depth = 200;

    void Awake ()
	{

	}

	// Use this for initialization
	void Start ()
	{
		Screen.showCursor = false;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnGUI ()
	{
        GUI.depth = gui_depth;
		// The 100-pixel group starts 50 pixels left of and above the centre; the button rects are
		// relative to it.
		GUI.BeginGroup (new Rect (Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100));
		GUI.Box (new Rect (0,0,100,100), "Crow's Eye");
		if(GUI.Button (new Rect(10,40,80,20), "Jugar"))
		{
			Application.LoadLevel(1);
			Screen.lockCursor = true;
		}
		if(GUI.Button (new Rect(10,70,80,20), "Salir"))
		{
			Application.Quit();
		}
		GUI.EndGroup();
	}
}
