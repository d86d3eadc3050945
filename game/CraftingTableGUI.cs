/*
 * Shows a full-screen crafting panel listing every recipe from RecetasContainer, its required
 * items with their inventory counts, and the resulting item. Show opens it, freezes player input
 * and selects the first recipe; after that, mouse clicks in OnGUI or the vertical arrow axis in
 * Update change the selection, and both keep numReceta and clickedReceta in step. Crafting adds
 * the recipe's output to Inventory and subtracts each requirement. Closing through Pause,
 * Inventory or the back button only sets exit, and the next Update turns that into hiding the
 * panel and calling UnlockPlayer.
 */
using UnityEngine;
using System.Collections.Generic;


public class CraftingTableGUI : MonoBehaviour
{
	public bool showGUI;
	public bool isTesting;
	public GUISkin skin;
	public Texture craftBackground;
	
	private Vector2 scrollPosition = new Vector2(0,0);
	private RecetasContainer recetasContainer;
	GameObject first_person_controller;
	GameObject scripts;
	Receta clickedReceta;
	int numReceta;
	Inventory inventory;
	string styleListSelected;
	bool exit;
	public AudioClip sonidoAbrir;
	public AudioClip sonidoCerrar;
	public AudioClip sonidoCrear;
	public Texture backButton;
	string btnConvertir;
	
	
	/// <summary>
	/// Start must run before Show, since Show reads recetasContainer and LockPlayer uses scripts
	/// and first_person_controller.
	/// </summary>
	void Start ()
	{
		scripts = GameObject.FindGameObjectWithTag("scripts");
		inventory = scripts.GetComponent<Inventory>();
		recetasContainer = scripts.GetComponent<RecetasContainer>();
		first_person_controller = GameObject.Find("01_Main Camera");
	}
	
	void Update ()
	{		
		if (showGUI)
		{
			// Handling exit one frame after it was set means the Inventory and PauseMenu
			// components that UnlockPlayer re-enables don't also see the same Pause or Inventory
			// button-down that closed the panel.
			if(exit){
				showGUI = false;
				clickedReceta = null;
				UnlockPlayer();
				exit = false;
			}
			
			if(Input.GetButtonDown("Pause") || Input.GetButtonDown("Inventory")){
				audioGUI.Instance.playAudio(sonidoCerrar);
				exit=true;
			}//end if
			
			// GetAxis stays non-zero while the key is held, so the selection moves one recipe per
			// frame; with three recipes at index 0, holding down reaches 2 in two frames and stops
			// there because 2 < 2 fails.
			if(Input.GetAxis("ArrowVertical")>0){
				if(numReceta >= 1){
					numReceta--;
					clickedReceta = recetasContainer.GetAllRecetas()[numReceta];
				}
			}else if(Input.GetAxis("ArrowVertical")<0){
				if(numReceta < recetasContainer.GetAllRecetas().Count-1){
					numReceta++;
					clickedReceta = recetasContainer.GetAllRecetas()[numReceta];
				}//endif
			}//END if
		}
	}
	
	/// <summary>
	/// Frees the cursor, disables inventory, pausing, mouse look, movement, crouching and the
	/// crosshair, and turns on the blur; UnlockPlayer must undo each of these step for step.
	/// </summary>
	void LockPlayer()
	{
		Screen.lockCursor = false;
		
		scripts.GetComponent<Inventory>().enabled = false;
		scripts.GetComponent<PauseMenu>().enabled = false;
		first_person_controller.GetComponent<MouseLook>().enabled = false;
		first_person_controller.GetComponent<CharacterMotor>().canControl = false;
		first_person_controller.GetComponent<Agacharse>().enabled = false;
		
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Crosshair>().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurEffect>().enabled = true;
		
		GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().canPause = false;
	}
		
	void UnlockPlayer()
	{
		Screen.lockCursor = true;
		
		scripts.GetComponent<Inventory>().enabled = true;
		scripts.GetComponent<PauseMenu>().enabled = true;
		first_person_controller.GetComponent<MouseLook>().enabled = true;
		first_person_controller.GetComponent<CharacterMotor>().canControl = true;
		first_person_controller.GetComponent<Agacharse>().enabled = true;
		
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = true;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurEffect>().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Crosshair>().enabled = true;
		
		GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().canPause = true;
	}
	
	/// <summary>
	/// With no recipes, clickedReceta and numReceta keep their previous values, which after a close
	/// means null and the old index.
	/// </summary>
	public void Show()
	{
		audioGUI.Instance.playAudio(sonidoAbrir);
		showGUI = true;
		this.LockPlayer();
		if(recetasContainer.GetAllRecetas().Count > 0){
			clickedReceta = recetasContainer.GetAllRecetas()[0];
			numReceta = 0;
		}
	}
	
	void OnGUI()
	{
		if (!showGUI)
			return;
		
		// The lower depth draws this panel over the OnGUI output of scripts with a higher depth.
		GUI.depth = -101;
		GUI.skin = skin;
		
		Rect background = new Rect(0, 0, Screen.width, Screen.height);
		GUILayout.BeginArea(background);
			// The panel is centered on a 738x442 frame and raised 50 pixels; at 1280x720, integer
			// division gives x 271 and y 139 - 50 = 89.
			Rect craft_zone = new Rect((Screen.width - 738)/2, ((Screen.height - 442)/2)-50, 852, 405);
			GUILayout.BeginArea(craft_zone, craftBackground);
			
				Rect listArea = new Rect(110, 92, 290, 221);
				Rect objectsArea = new Rect(440, 88 , 268, 107);
				Rect quantitiesArea = new Rect(490, 97, 268, 107);
				Rect objectToCraftArea = new Rect(445, 221, 100, 100);
				Rect descriptionArea = new Rect(581, 230, 140, 85);
				Rect craftButtonArea = new Rect(640, 351, 149, 39);
			
				GUILayout.BeginArea(listArea);

					scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(290), GUILayout.Height(221));
						List<Receta> tempReceta =  recetasContainer.GetAllRecetas();
						int num=0;
						foreach(Receta receta_iterate in tempReceta)
						{
							// num is incremented before the click check, so num - 1 is the
							// zero-based index that the arrow navigation in Update also uses.
							num++;
							GUILayout.BeginVertical();
							if(clickedReceta == receta_iterate){
								styleListSelected = "receta button sel";
							}else{
								styleListSelected = "receta button";
							}
							if(GUILayout.Button(Language.Instance.Func("item-name",receta_iterate.itemToAddInInventory.id), styleListSelected, GUILayout.Width(261), GUILayout.Height(20))){
								clickedReceta = receta_iterate;
								numReceta = num - 1;
							}	
							GUILayout.EndVertical();
						}
					GUILayout.EndScrollView();
			
				GUILayout.EndArea();
			
				GUILayout.BeginArea (craftButtonArea);
				// The button is enabled only if every requirement has its needed quantity in the
				// inventory; the loop stops at the first missing one, and a recipe with no
				// requirements leaves the button disabled unless isTesting is set.
				bool buttonActive = false;
				if(recetasContainer.GetAllRecetas().Count > 0){
					foreach (CraftRequirement craftRequirement in clickedReceta.craftRequirements)
					{
						if(craftRequirement.neededObjectQuantity <= inventory.GetItemQuantityById(craftRequirement.neededObject.id))
						{
							buttonActive = true;

						}
						else
						{
							buttonActive = false;
							break;
						}
					}
					if (buttonActive || isTesting){
						// Button style names come from the GUISkin, which has a separate Spanish
						// variant.
						if(GameObject.FindGameObjectWithTag("scripts").GetComponent<Language>().lang == Language.ChoosenLanguage.es){
							btnConvertir = "requirement button es";
						}else{
							btnConvertir = "requirement button en";
						}
						if (GUILayout.Button("",btnConvertir, GUILayout.Width(149), GUILayout.Height(39)) && clickedReceta)
						{
							audioGUI.Instance.playAudio(sonidoCrear);
							// Adds clickedReceta.quantity of the output item, then calls
							// SubstractItemQuantityById neededObjectQuantity times for each requirement's item id.
							inventory.AddItem(clickedReceta.quantity,clickedReceta.itemToAddInInventory, true);
							foreach(CraftRequirement craftRequirement in clickedReceta.craftRequirements)
								for(int i = 0; i < craftRequirement.neededObjectQuantity; i++)
									inventory.SubstractItemQuantityById(craftRequirement.neededObject.id);
							buttonActive = false;
						}
					}
					else{
						if(GameObject.FindGameObjectWithTag("scripts").GetComponent<Language>().lang == Language.ChoosenLanguage.es){
							GUILayout.Button("","requirement button dis es", GUILayout.Width(149), GUILayout.Height(39));
						}else{
							GUILayout.Button("","requirement button dis", GUILayout.Width(149), GUILayout.Height(39));
						}
						
					}
				}
				GUILayout.EndArea();
			
				GUILayout.BeginArea (objectsArea);
				if(clickedReceta){
					GUILayout.BeginVertical();
					foreach (CraftRequirement craftRequirement in clickedReceta.craftRequirements)
					{
						GUILayout.Button(craftRequirement.neededObject.imageIcon, GUILayout.Width(64), GUILayout.Height(32));
						GUILayout.Space(3);
						
					}
					GUILayout.EndHorizontal();
				}
				GUILayout.EndArea();
			
				if(clickedReceta){
					GUILayout.BeginArea(quantitiesArea);
					GUILayout.BeginVertical();
					foreach (CraftRequirement craftRequirement in clickedReceta.craftRequirements){
						// Each row shows the current count over the needed count, e.g. 1/3,
						// followed by the localized item name.
						GUILayout.Label(inventory.GetItemQuantityById(craftRequirement.neededObject.id)+"/"+ craftRequirement.neededObjectQuantity+" "+Language.Instance.Func("item-name",craftRequirement.neededObject.id), "requirement quantity");
						GUILayout.Space(25);
					}
					GUILayout.EndHorizontal();
					GUILayout.EndArea();
				}

				GUILayout.BeginArea(objectToCraftArea);
					if(clickedReceta){
						// An output whose collectableItem is marked random shows its min-max range
						// instead of the recipe quantity, e.g. x 2-5.
						if(clickedReceta.itemToAddInInventory.GetComponent<collectableItem>() != null && clickedReceta.itemToAddInInventory.GetComponent<collectableItem>().random){
							GUI.Label(new Rect(55,80,50,20), "x "+ clickedReceta.itemToAddInInventory.GetComponent<collectableItem>().minQuantity+"-"+ clickedReceta.itemToAddInInventory.GetComponent<collectableItem>().maxQuantity+" ");
						}else{
							GUI.Label(new Rect(73,80,50,20), "x "+ clickedReceta.quantity);
						}
						GUILayout.Box(clickedReceta.itemToAddInInventory.image, GUILayout.Width(100), GUILayout.Height(100));
					}
				GUILayout.EndArea();
			
				GUILayout.BeginArea(descriptionArea);
					if(clickedReceta)
						GUILayout.Label(clickedReceta.itemToAddInInventory.GetDescription(),"description", GUILayout.Width(140), GUILayout.Height(85));
				GUILayout.EndArea();
				
			GUILayout.EndArea();
		GUILayout.EndArea();
		
		
		// Drawn outside the layout areas, 10 pixels from the bottom-right corner: 149 wide,
		// starting at Screen.width - 159.
		if(GUI.Button( new Rect(Screen.width - 159,Screen.height - 49,149,39), backButton)){
			audioGUI.Instance.playAudio(sonidoCerrar);
			exit=true;
		}
	}
}
