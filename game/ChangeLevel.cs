/*
 * Gates a floor change on holding a key item. When entrar is set, Update looks for an inventory
 * item whose room matches and consumes it, then starts a one-second black fade. About 1.2 seconds
 * later OnGUI covers the screen with LoadingScreen and loads the next floor. With no matching
 * item, the noLlave message is shown through ShowInfo instead.
 */
using UnityEngine;

public class ChangeLevel : MonoBehaviour {
	Inventory inventory;
	ShowInfo showinfo;
	public int room;
	public bool entrar,tieneLlave;
	public bool locked = true;
	public string noLlave = "Necesitas la llave para ir a la siguiente planta";
	
	public Texture2D LoadingScreen;
	bool showLoading;
	float timeChangeLvl = Mathf.Infinity;
	
	void Awake() {
		inventory = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>();
		showinfo = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ShowInfo>();
	}
	
	void Update() {
		if(entrar && locked) {
			foreach(Item iteminventory in inventory.inventory_items) {
				if(iteminventory.GetRoom() == room) {
					locked = false;
					// The key's slot is overwritten with the empty item rather than removed, so
					// the slot count stays the same; the break leaves the loop right after the
					// list is written.
					inventory.inventory_items[inventory.inventory_items.IndexOf(iteminventory)] = inventory.emptyItem;
					break;
				}
			}
			if(locked) {
				showinfo.timeAppear = Time.time;
				showinfo.title = noLlave;
			}
			entrar = false;
			if(!locked && timeChangeLvl == Mathf.Infinity) {
				timeChangeLvl = Time.time + 1.2f;
				Camera.main.GetComponent<CameraFade>().StartFade(Color.black,1);
			}
		}
		if(Time.time>timeChangeLvl) showLoading = true;
	}
	
	void OnGUI() {
		if(showLoading) {
			GUIStyle s = new GUIStyle("box");
			GUI.depth = -2000;
			s.padding = new RectOffset( 0, 0, 0, 0 );
			s.normal.background = LoadingScreen;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty,s);
			Application.LoadLevel("02_Crows_Eye_Planta_2");
		}
	}
}
