/*
 * Draws and drives a quick-item bar of up to four slots, fanned in an arc at the bottom-left of
 * the screen. Update picks the selected slot from the number keys or the ChangeItem axis and uses
 * that slot's item on UseItem. When slots changes, Update also animates the arc's center along
 * curva. OnGUI then draws each slot rotated about a pivot, with its number badge, icon and stack
 * count. Items come from the Inventory on the object tagged "scripts", and the bar is hidden while
 * the PauseMenu on this object is paused.
 */
using UnityEngine;

public class inventarioRapido : MonoBehaviour {
	public bool canUse = true;
	public GUISkin skinGUI;
	public Texture2D btn_inventRapido;
	public Texture2D btn_inventRapido_sel;
	public Texture2D numeroBtn;
	private Texture2D imagenSel;
	public Vector2 centro = new Vector2(30,250);
	public int separacion = 90;
	public int desplazarX = 10;
	public int desplazarY;
	[Range(0,4)]
	public int slots = 4;
	private int savedSlots = -1;
	private Rect recuadro;
	/// <summary>
	/// Label positions per slot index, recomputed on every draw while actualizado is false. Only
	/// indexes 0 to slots-1 are used.
	/// </summary>
	private int[] posItemY = new int[10];
	private int[] posItemX = new int[10];
	private Vector2[] posItem = new Vector2[10];
	private bool mostrar = true;
	/// <summary>
	/// 1-based selected slot. lastSelInvent holds the previous value, so a change plays
	/// sonidoCambiarSlot once.
	/// </summary>
	private int selInvent = 1;
	private int lastSelInvent = 1;
	public bool rotar = true;
	public AnimationCurve curva = new AnimationCurve(new Keyframe(0f,0f), new Keyframe(0.5f,1f), new Keyframe(1f,0f));
	public float timeCurva;
	/// <summary>
	/// Latch for the analog axis: one step per push, rearmed only when ChangeItem returns to
	/// exactly 0.
	/// </summary>
	private bool gamePadAxis = true;
	private GameObject scripts;
	private Inventory inventory;
	private bool actualizado;

	public AudioClip sonidoCambiarSlot;

	// Use this for initialization
	void Start () {
		scripts = GameObject.FindGameObjectWithTag ("scripts");
		inventory = scripts.GetComponent<Inventory>();	
	}
	
	// Update is called once per frame
	void Update () {
		if(mostrar && canUse){
			if(Input.GetKeyDown(KeyCode.Alpha1) && slots >= 1){
				selInvent = 1;
			}else if(Input.GetKeyDown(KeyCode.Alpha2) && slots >= 2){
				selInvent = 2;
			}else if(Input.GetKeyDown(KeyCode.Alpha3) && slots >= 3){
				selInvent = 3;
			}else if(Input.GetKeyDown(KeyCode.Alpha4) && slots >= 4){
				selInvent = 4;
			}
			//Cambio de item con axis del gamepad
			if(Input.GetAxis("ChangeItem") < 0 && gamePadAxis && rotar && !Input.GetButton("Fire2") && !inventory.activate){
				if(selInvent == slots){
					selInvent = 1;
				}else{
					selInvent ++;
				}
				gamePadAxis = false;
			}
			if(Input.GetAxis("ChangeItem") > 0 && gamePadAxis && rotar && !Input.GetButton("Fire2") && !inventory.activate){
				if(selInvent == 1){
					selInvent = slots;
				}else{
					selInvent --;
				}
				gamePadAxis = false;
			}else if(Input.GetAxis("ChangeItem") == 0){
				gamePadAxis = true;
			}
			//Usar item Botón gamepad
			if(Input.GetButtonDown("UseItem") && inventory.inventory_items.Count > selInvent - 1){
				Item itemToUse = inventory.inventory_items[selInvent-1];
				bool hasDestroyed = itemToUse.Use();
				if(itemToUse.GetQuantity() == 1){
					if(hasDestroyed){
						inventory.items_to_remove.Add(itemToUse); 
					}
				}else{
					if(hasDestroyed){
						itemToUse.SubstractQuantity(1);
					}
				} 
				if(inventory.items_to_remove.Count > 0){
					inventory.RemoveItem();
					inventory.items_to_remove.Clear();
				}
			}
			//si cambias el número de slots, realiza la animación
			if(savedSlots != slots){ 
				if(slots == 1){
					centro = new Vector2(30,135);
					savedSlots = slots;
				}else if(slots == 2){
					centro = new Vector2(30,curva.Evaluate(Time.time - timeCurva) * 60 + 110);
					if(Time.time - timeCurva > 1){
						savedSlots = slots;
					}
				}else if(slots == 3){
					centro = new Vector2(30,curva.Evaluate(Time.time - timeCurva) * 100 + 110);
					if(Time.time - timeCurva > 1){
						savedSlots = slots;
					}
				}else if(slots == 4){
					centro = new Vector2(30,curva.Evaluate(Time.time - timeCurva) * 140 + 110);
					if(Time.time - timeCurva > 1){
						savedSlots = slots;
					}
				}
			}
		}
		if(selInvent != lastSelInvent){
			lastSelInvent = selInvent;
			audioGUI.Instance.playAudio(sonidoCambiarSlot);
		}
		
		// mostrar gates the input above on the next frame and hides the bar in OnGUI.
		if(GetComponent<PauseMenu>().paused){
			mostrar = false;
		}else{
			mostrar = true;
		}
	}
	void OnGUI(){
		if(mostrar && slots > 0){
			GUI.skin = skinGUI;
			//muevo el bucle esto para ajustar el depth
			for (int i = slots - 1; i >= 0; i--) {
				if(slots == 1){
					botonInventarioRapido(Mathf.RoundToInt(centro.x), Screen.height - Mathf.RoundToInt(centro.y), i,0);
				}else{
					// Slots fan evenly over separacion degrees using integer division. With 4
					// slots and 90, the step is 30, giving angles 0, 30, 60 and 90; with 3 slots
					// the step is 45.
					botonInventarioRapido(Mathf.RoundToInt(centro.x), Screen.height - Mathf.RoundToInt(centro.y), i, separacion/(slots-1)*i);
				}
			}
		}
	}
	void botonInventarioRapido(int posX, int posY, int num, int rotacion){
		int realSel = num + 1;
		// The selected slot is more opaque and uses the larger 89x107 frame, shifted 7 pixels up
		// and left, so it surrounds the 75x78 area of an unselected slot.
		if(realSel == selInvent){
			GUI.depth = -realSel;
			GUI.color = new Color(1,1,1,0.8f);
			imagenSel = btn_inventRapido_sel;
			recuadro = new Rect(posX - 7,posY - 7,89, 107);
		}else{
			GUI.depth = -realSel;
			GUI.color = new Color(1,1,1,0.3f);
			imagenSel = btn_inventRapido;
			recuadro = new Rect(posX,posY,75,78);
		}

		Matrix4x4 backup = GUI.matrix;
		// Rotation applies only to the frame texture. The matrix is saved, rotated, and restored
		// before the badge and icon, which are positioned by the trigonometry below instead.
		GUIUtility.RotateAroundPivot(rotacion, new Vector2(50 + desplazarX,Screen.height - 70 - desplazarY));
		GUI.DrawTexture (recuadro, imagenSel);
		GUI.matrix = backup;
		if(!actualizado){
			// Worked example for slot 0 (angle 0) with centro (30,110): x = 30+17+2 = 49, and y =
			// (Screen.height-110) - 129 + 40 + 140 = Screen.height - 59.
			float angulo = Mathf.PI / 180 * rotacion;
			posItemX[num] = Mathf.CeilToInt( 143*Mathf.Sin(angulo) )+17;
			posItemY[num] = Mathf.FloorToInt( 143*(1-Mathf.Cos(angulo)) -239 + centro.y );
			posX += posItemX[num];
			posY += posItemY[num];
			posItem[num] = new Vector2(posX +2 -Mathf.Sin(angulo) * (250-centro.y) ,posY + 40  + Mathf.Cos (angulo) * (250 - centro.y));
		}
		GUI.Box (new Rect(posItem[num].x, posItem[num].y, 39, 25), numeroBtn);
		GUI.Label (new Rect(posItem[num].x + 15, posItem[num].y + 2, 20, 20), "<size=10>" + (num+1) + "</size>");
		// Slots beyond the item count, or holding null, show only the number badge. The xN count
		// appears only for stackable items.
		if(inventory.inventory_items.Count > num){
			if (inventory.inventory_items[num] != null) {
				GUI.Box (new Rect (posItem[num].x, posItem[num].y - 34, 40, 40), inventory.inventory_items[num].imageIcon);
				if (inventory.inventory_items [num].stackable) {
					GUI.Label (new Rect (posItem[num].x + 25, posItem[num].y - 12, 30, 20), "x" + inventory.inventory_items [num].GetQuantity ());
				}
			}
		}
		if (audio != null) {
			if(!audio.isPlaying) {
				Destroy(audio);
			}
		}
	}
}
