/*
 * Locks the cursor on start and draws the chosen crosshair texture centred on screen in every GUI
 * pass, unless mostrarCrosshair is off; other code picks among the assigned textures through
 * currentTexture.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
	public Texture2D currentTexture;
	public Texture2D normal,
					 pick,
					 picked,
					 item,
					 locked,
					 picklock,
					 save,
					 door,
					 cajon,
					 gear,
					 none;
    
    public bool mostrarCrosshair = true;

	Rect position;

	void Start()
	{
		currentTexture = normal;
		Screen.lockCursor = true;
	}

	void Update()
	{
		// This is recomputed every frame, so it follows texture swaps and screen resizes. For
		// example, a 32-pixel texture on a screen 1920 wide starts at x 944.
		position = new Rect( (Screen.width - currentTexture.width) / 2,
							 (Screen.height - currentTexture.height) / 2,
							 currentTexture.width, currentTexture.height);
	}

	void OnGUI()
	{
        if (mostrarCrosshair) {
        	GUI.DrawTexture( position, currentTexture);
            GUI.depth = 100;    
        }
		
	}
}
