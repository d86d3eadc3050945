using UnityEngine;

public class CustomCursor : MonoBehaviour 
{	
	public Texture cursorImage; // Declare texture to store custom cursor
	Vector3 mousePos; // Vector 3 to store mouse position
	bool isCraftingShown;

	void Start()
	{
		Screen.showCursor = false;
	}	
	
	void Update () 
	{		
	}
	
	// This code draws custom cursor using OnGUI function.
	void OnGUI () 
	{
		Inventory inventario = GetComponent<Inventory>();
		bool cursorMostrar = (inventario ? inventario.activate : false);
		bool notaMostrada = (inventario ? inventario.onScreenNote : false);

		if (GameObject.FindGameObjectWithTag("mesa crafteo") != null) {
			CraftingTableGUI crafteo = GameObject.FindGameObjectWithTag("mesa crafteo").GetComponent<CraftingTableGUI>();
			isCraftingShown = (crafteo ? crafteo.showGUI : false);
		} else {
			isCraftingShown = false;
		}		

		// If timeScale == 0 then all game is stopped for menu so show 
		// cursor to allow user to use the menu and options.
		if (Time.timeScale == 0 || "00_Menu" == Application.loadedLevelName || cursorMostrar || isCraftingShown || notaMostrada)
		{
			// Get current mouse position
			mousePos = Input.mousePosition;
			// Calculate rect to put 'cursorImage' at current mouse position
			Rect pos = new Rect (mousePos.x, Screen.height - mousePos.y, cursorImage.width * 2, cursorImage.height * 2);
			
			// Draw the cursor
			GUI.Label(pos, cursorImage);
			GUI.depth = -1000;
		}
	}
}
