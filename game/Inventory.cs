using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

	protected int slots_width = 542;
	protected int slots_height = 539;
	protected int info_width = 500;
	protected int info_height = 200;
	protected int left_menu_height = 444;
	protected int left_menu_width = 116;
	protected string current_page = "inventory";
	private int docsSelected = 20;
	private int tapesSelected = 20;
	private int heightInventoryMinus = 80;
	public bool canOpen = true;
	private bool oneTime = true;

	public List<Item> inventory_items;
	public List<Item> collectable_items;
	public List<Item> items_to_remove;
	protected List<Tape> tape_list;
	protected List<Note> noteList;
	public bool activate;

	//boton inventario
	public Texture2D inventario_button_ES;
	public Texture2D inventario_button_EN;
	private Texture2D inventario_button_lang;

	// boton notas
	public Texture2D notas_button_ES;
	public Texture2D notas_button_EN;
	private Texture2D notas_button_lang;

	//boton grabaciones
	public Texture2D grabaciones_button_ES;
	public Texture2D grabaciones_button_EN;
	private Texture2D grabaciones_button_lang;

	//styles fondos
	private string styleTapesBG;
	private string styleColeccionablesBG;

	public Texture2D btn_play;
	public Texture2D btn_pause;

	public Texture back;
	
	public GUISkin guiskin;


	private int inventSelected;

	private int itemDragged = -1;


	private GameObject first_person_controller;

	private string btnPlayStyle;

	private AudioSource audioSourceItem;
	private AudioClip audioUse;

	private bool exit;
	private bool exitNote;
	private bool isDragging;
	private bool itemChanged;

	[HideInInspector]
	public Texture2D onScreenNote;

	// Valores para el scroll de nota
	private float alturaImagen;
	private float alturaImagenDelay;
	private Matrix4x4 trsMatrix;
	private Vector3 positionVec;
	private int distDesplazamientoNota;

	// Audios referentes al inventario
	public AudioClip audioAbrir;
	public AudioClip audioCerrar;
	public AudioClip boton;

	// Item que servira de soporte para atajos de inventario si no hay ningun otro item
	public Item emptyItem;


	private bool estaRepetido;
	private int indexItem;

	void Awake () {
		inventory_items = new List<Item>();
		items_to_remove = new List<Item>();
		tape_list = new List<Tape>();
		noteList = new List<Note>();
		collectable_items = new List<Item>();
	}

	// Use this for initialization
	void Start () {
		first_person_controller = GameObject.Find("01_Main Camera");

		// Creando el audio source para el inventario
		audioSourceItem = first_person_controller.AddComponent<AudioSource>();
		audioSourceItem.playOnAwake = false;
		audioSourceItem.dopplerLevel = 0;

		// Metemos la cantidad de items que aparecen en el inventario
		for(int i = 0; i < 15; i ++) {
			inventory_items.Add(emptyItem);
		}

		// Automatizamos el minus height
		heightInventoryMinus = (1080 - Screen.height)/ 5;

		// Nota
		trsMatrix = Matrix4x4.identity;
		positionVec = Vector3.zero;

		// Volteamos el idioma
		if(Language.Instance.lang == Language.ChoosenLanguage.es) {
			inventario_button_lang = inventario_button_ES;
			notas_button_lang = notas_button_ES;
			grabaciones_button_lang = grabaciones_button_ES;
			styleTapesBG = "tapes_background_es";
			styleColeccionablesBG = "inventario_col_bg_es";
		} else {
			inventario_button_lang = inventario_button_EN;
			notas_button_lang = notas_button_EN;
			grabaciones_button_lang = grabaciones_button_EN;
			styleTapesBG = "tapes_background_en";
			styleColeccionablesBG = "inventario_col_bg_en";
		}
	}

	void Update () {
		if (Input.GetButtonDown("Inventory")) {				
			if (!canOpen)
				return;

			if(GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().paused)
				return;

			if(activate) { // if its already open
				audioGUI.Instance.playAudio(audioCerrar);

				exit = true;
				return;
			} else {
				if(oneTime) {
					activate = true;
					DesbloquearPj (false);
					audioGUI.Instance.playAudio(audioAbrir);
					Screen.lockCursor = false;
					oneTime = false;
				}
			}
		}

		if(exit) {
			activate = false;
			DesbloquearPj (true);
			Screen.lockCursor = true;
			exit = false;
			oneTime = true;
		}

		// si pulsamos pausa, nos salimos del inventario
		if(Input.GetButtonDown("Pause") && activate && onScreenNote == null) {
			exit = true;
		}

		if (null != onScreenNote) {	// si hay una nota en pantalla
			if(Input.GetAxis("ScrollWheel") > 0 || Input.GetAxis("ScrollWheel") < 0) {
				alturaImagen += Input.GetAxis("ScrollWheel") * 800;

				distDesplazamientoNota = Screen.height - onScreenNote.height;
				if(distDesplazamientoNota > 0) {
					distDesplazamientoNota = 50;
				} else {
					distDesplazamientoNota = Mathf.Abs(distDesplazamientoNota) / 2 + 50;
				}

				// Restringimos hasta donde puede bajar la imagen
				alturaImagen = Mathf.Clamp(alturaImagen, -distDesplazamientoNota, distDesplazamientoNota);
			}

			if(alturaImagen != alturaImagenDelay) {
				alturaImagenDelay += (alturaImagen - alturaImagenDelay)/ 10f;
				positionVec.y = alturaImagenDelay; // actualizamos valor de y para la matriz.
				trsMatrix.SetTRS(positionVec, Quaternion.identity, Vector3.one);
			}
		}

		// Checkeo extra para que no se cuelgue el audio inventario bg
		if(audio != null && !audio.isPlaying) {
			Destroy(audio);
		}
	}
	
	public void AddItem(int quantity, Item item, bool showTextItem) {
		indexItem = 0;
		if(!item.IsCollectable()) { // NOT COLLECTABLE
			// comprobamos si el elemento ya estaba añadido para sumarle uno mas
			// y que se refleje en la interfaz de usuario
			foreach (Item it in inventory_items) {
				if(it.id == item.id) {
					estaRepetido = true;
					break;
				}
				estaRepetido = false;
				indexItem ++ ;
			}
			if(estaRepetido && item.stackable) { // SUMAMOS UNO
				Item itemAdd = inventory_items[indexItem];
				itemAdd.AddQuantity(quantity, showTextItem, false);
			} else { // NUEVO ITEM
				foreach (Item it in inventory_items){
					if(it.id == "0") { // si es un recuadro vacio
						inventory_items[inventory_items.IndexOf(it)] = item;
						item.quantity = quantity;
						break;
					}
				}

				if(showTextItem) {
					ShowText text = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ShowText>();
					text.title = Language.Instance.Func("conf", "Recogido ") + item.name + " x" + quantity;
					text.timeAppear = Time.time;
				}
			}
		} else { // COLLECTABLE
			// comprobamos si el elemento ya estaba añadido para no perder de vista
			// y aparte q puede utilizarse la funcion del addQuantity
			if(collectable_items.Count != 0) {
				foreach (Item col in collectable_items) {
					if(col.id == item.id) {
						estaRepetido = true;
						break;
					}
					estaRepetido = false;
					indexItem ++ ;
				}
			} else {
				estaRepetido = false;
			}
			
			if(estaRepetido && item.stackable) { // SUMAMOS UNO
				Item itemAdd = collectable_items[indexItem];
				itemAdd.AddQuantity(quantity, showTextItem, item.GetComponent<collectableItem>().random);
			} else { // NUEVO ITEM
				// Hacemos un array auxiliar solo para el item collectable, para no modificar luego
				// cada vez que aparece en el manual de pistas
				collectable_items.Add(item);
				Item itemAdd = collectable_items[collectable_items.IndexOf(item)];
				itemAdd.SubstractQuantity(1);
				itemAdd.AddQuantity(quantity, showTextItem, item.GetComponent<collectableItem>().random);
			}
		}
	}

	public void AddTape(Tape tape) {
		tape_list.Add(tape);
	}

	public void AddNote(Note note) {
		noteList.Add(note);
		onScreenNote = note.Image;
	}

	// Replace the items marked for removal with the empty item
	public void RemoveItem() {
		foreach(Item it in items_to_remove ) {
			inventory_items[inventory_items.IndexOf(it)] = emptyItem;
		}
		items_to_remove.Clear();
	}

	public void RemoveCollectableItem(Item item) {
		collectable_items.Remove(item);
	}

	//Get the Quantity of an Item
	public int GetItemQuantityById(string id) {
		foreach (Item it in collectable_items) {
			if(id == it.id) {
				return it.GetQuantity();
			}
		}
		return 0;
	}

	//Substract the Quantity of an Item
	public void SubstractItemQuantityById(string id) {
		foreach (Item it in collectable_items) {
			if(id == it.id) {
				it.SubstractQuantity(1);
			}
		}
	}

	public void StopAllTapes() {
		foreach (Tape tape in tape_list) {
			tape.Stop();
		}
	}

	void OnGUI() {
		GUI.depth = -101;
		if (activate) {
			if (null != guiskin) {
				GUI.skin = guiskin;
			}

			//seccion titulo
			GUI.Box(new Rect((Screen.width-info_width)/2, info_height + (155 + slots_height/2) - heightInventoryMinus ,
			                 info_width, info_height),"Inventory", "inventory_info");

			//botones panel izquierdo
			GUI.BeginGroup(new Rect((Screen.width - slots_width - (left_menu_width + 50)) / 2 - 20, 150 - heightInventoryMinus,
			                        left_menu_width, left_menu_height));
			GUI.Box(new Rect(20, 0, left_menu_width, left_menu_height), "Inventory left menu","inventory_left_menu");

			if(GUI.Button(new Rect(inventSelected, 49, inventario_button_lang.width, inventario_button_lang.height), inventario_button_lang, "left_menu_button") && current_page != "inventory")
            {

				audioGUI.Instance.playAudio(boton);

				current_page = "inventory";
				inventSelected = 0;
				docsSelected = 20;
				tapesSelected = 20;
            }
			if(GUI.Button(new Rect(docsSelected, 51 + notas_button_lang.height, notas_button_lang.width, notas_button_lang.height), notas_button_lang, "left_menu_button") && current_page != "notes")
			{
				audioGUI.Instance.playAudio(boton);

				current_page = "notes";
				inventSelected = 20;
				docsSelected = 0;
				tapesSelected = 20;
			}

			if(GUI.Button(new Rect(tapesSelected, 53 + grabaciones_button_lang.height*2, grabaciones_button_lang.width, grabaciones_button_lang.height), grabaciones_button_lang, "left_menu_button") && current_page != "recordings")
			{
				audioGUI.Instance.playAudio(boton);

				current_page = "recordings";
				inventSelected = 20;
				docsSelected = 20;
				tapesSelected = 0;
			}
			GUI.EndGroup();

			//Secciones inventario
			switch(current_page) {
				case "inventory":
					RenderInventory();
					ShowInventoryItems();
					ShowCollectableItems();
				break;
				case "notes":
					RenderNoteScreen();
					ShowNoteList();
				break;
				case "recordings":
					RenderTapeScreen();
					ShowTapeList();
				break;
			default:
				break;
			}
		}

		// Mostramos la nota si hay una en pantalla
		if(activate && onScreenNote != null) {
				// Mostramos la nota
			MostrarNota ();

			// si pulsamos pausa, nos salimos del inventario
			if(Input.GetButtonUp("Pause") || Input.GetButtonUp("Inventory")) {
				exitNote = true;

				// Reseteamos el fadewin cuando cerramos la nota, para que no se quede oscuro en cierto momento
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFade>().StartFade(new Color(0f,0f,0f,0f),0.25f);
				alturaImagen = 0;
				alturaImagenDelay = 0;
				positionVec.y = 0;
				trsMatrix.SetTRS(positionVec, Quaternion.identity, Vector3.one);
			}

			if(exitNote) {
				onScreenNote = null;
				exitNote = false;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFade>().StartFade(new Color(0f,0f,0f,0f),0.25f);
			}

		} else if(onScreenNote != null) { // Cuando se mira la nota desde el suelo
			
			DesbloquearPj (false);
			
			// Oscurecemos el ambiente para que se vea mejor la nota
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFade>().StartFade(new Color(0f,0f,0f,0.5f),0.5f);
			
			MostrarNota ();
			
			// si pulsamos pausa, nos salimos del inventario
			if(Input.GetButtonUp("Pause") || Input.GetButtonUp("Inventory")) {
				DesbloquearPj (true);
				onScreenNote = null;
				exitNote = false;
				
				// Reseteamos el fadewin cuando cerramos la nota, para que no se quede oscuro en cierto momento
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFade>().StartFade(new Color(0f,0f,0f,0f),0.25f);
				alturaImagen = 0;
				alturaImagenDelay = 0;
				positionVec.y = 0;
				trsMatrix.SetTRS(positionVec, Quaternion.identity, Vector3.one);
			}
			
			if(exitNote) {
				onScreenNote = null;
				exitNote = false;
				DesbloquearPj (true);
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFade>().StartFade(new Color(0f,0f,0f,0f),0.25f);
			}
		}
	}

	private void MostrarNota () {
		if (null != guiskin) {
			GUI.skin = guiskin;
		}
		
		// Cambiamos la matriz para que haga lo que queramos (Scroll Image)
		GUI.matrix = trsMatrix;
		
		Rect buttonStartRect = new Rect((Screen.width - onScreenNote.width)/2,(Screen.height - onScreenNote.height)/2,onScreenNote.width,onScreenNote.height);
		
		GUI.Box(buttonStartRect, onScreenNote, "note_view");
		
		GUI.matrix = Matrix4x4.identity;

		// Boton de salida de la nota
		if(GUI.Button(new Rect(Screen.width - 159,Screen.height - 49, 149,39), back, "btnBack")) {
			exitNote = true;
		}
	}

	private void DesbloquearPj(bool estado) { // true desbloqueamos, false bloqueamos
		this.gameObject.GetComponent<PauseMenu> ().canPause = estado;
		first_person_controller.GetComponent<MouseLook>().enabled = estado;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = estado;
		first_person_controller.GetComponent<CharacterMotor>().canControl = estado;
		first_person_controller.GetComponent<Agacharse>().enabled = estado;
		this.transform.GetComponent<inventarioRapido>().rotar = estado;
		Screen.lockCursor = estado;
	}

	// Funcion que muestra los items de los inventarios rapidos
	protected void ShowInventoryItems()
	{
		int height = 520;
		int elem_per_column = 4;
		int draws_in_column = 0;
		int aux_right = 0;
		bool useItem = false;
		
		if(inventory_items.Count > 0)
		{
			int iterador = 0;
			foreach( Item it in new List<Item>(inventory_items) )
			{	
				// Generar nueva fila
				if (draws_in_column == elem_per_column)
				{

					// para que quede bien en 4/3
					if(height == 520) {
						height -= 130;
					} else {
						height -= 120;
					}

					aux_right = 0;
					draws_in_column = 0; 
				}

				float sitioPos1 = (Screen.width - slots_width) / 2 + 41 + aux_right;
				float sitioPos2 = height - 15 - heightInventoryMinus;
				Rect myRect = new Rect(sitioPos1, sitioPos2, 100, 100);

				// contar la cantidad de items de ese tipo
				int cantidad = it.GetQuantity();

				if(!isDragging || itemDragged != iterador) {
					useItem = GUI.Button(myRect, it.image);
				} else {
					useItem = false;
				}

				if(myRect.Contains(Event.current.mousePosition)) {
					GUI.Label (new Rect(25 + (Screen.width - info_width) / 2, info_height + (210 + slots_height/2) - heightInventoryMinus, 454, 100), it.GetDescription(), "item_description");

					if(Input.GetButtonUp("Fire1") && !itemChanged && itemDragged != -1) {
						Item aux = inventory_items[iterador];
						inventory_items[iterador] = inventory_items[itemDragged];
						inventory_items[itemDragged] = aux;
						itemChanged = true;
						isDragging = false;

					} else if(Input.GetButton("Fire1")) {
						if(!isDragging) {
							itemDragged = iterador;
							isDragging = true;
							itemChanged = false;
						}
					} else {
						GUI.Button(myRect, it.image);
						isDragging = false;
					}
				}


				if(Input.GetButtonUp("Fire1")) {
					isDragging = false;
				}

				if(isDragging && itemDragged == iterador) {
					GUI.Button (new Rect(Input.mousePosition.x - 50, Screen.height - Input.mousePosition.y - 50,100,100), it.image);
				}


				if(useItem && 1 == Event.current.button && it.usarDesdeInventario)
				{
					bool hasDestroyed = it.Use();

					if(cantidad == 1)
					{
						if(hasDestroyed)
							items_to_remove.Add(it);
					}
					else
					{
						if(hasDestroyed)
							it.SubstractQuantity(1); // resta 1 a la cantidad de items
					} 
				}

				// mostrar texto de cantidad

				if(cantidad > 1) {
					GUI.Label(new Rect(myRect.x + 77, myRect.y + 80, 10, 10), "x" + cantidad, "text_stack");
				}


				aux_right += 120;
				draws_in_column++;
				++iterador;
			} // fin del foreach

			//recorrer la lista de items ha eliminar
			if(items_to_remove.Count>0){
				RemoveItem();
				items_to_remove.Clear();
			}
				 
		} // fin del if
		
	} // fin del metodo

	// Funcion que muestra los items coleccionables
	protected void ShowCollectableItems()
	{
		// si hay items en el inventario coleccionable
		if(collectable_items.Count > 0)
		{
			// muestra caja coleccionables
			GUI.BeginGroup(new Rect( (Screen.width + slots_width - 26) / 2, 150 - heightInventoryMinus, 280 + 30, left_menu_height + 24));
			GUI.Box(new Rect(0, 0, 280, left_menu_height + 3), "Collectable2", styleColeccionablesBG); 
			GUI.Box(new Rect(-10, -10, 280 + 30, left_menu_height + 24), "Collectable", "inventario_col");
					
			int pos = 73;
			
			foreach ( Item it in collectable_items) {
				
				if(it.GetQuantity() <= 0) {
					RemoveCollectableItem(it);
					break;
				}
				
				GUI.Label(new Rect(18, pos, 100, 100),it.name, "item_coll_name");
				
				GUI.Label(new Rect(208, pos, 100, 100),"x" + it.GetQuantity(), "item_coll_name");
					
				pos+=20;
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// SEPARADOR MENUS INVENTARIO
	/// <summary>

	/// Funcion que muestra las Notas del inventario
	protected void ShowNoteList()
	{
		// Datos Nota
		int height = 33; // altura del boton
		int left = 37 + 0;
		int col_pos = 78; // Posición inicial del first item
		int aux = col_pos;

		GUI.BeginGroup(new Rect((Screen.width - slots_width) / 2, 100 - heightInventoryMinus, slots_width, slots_height));
			
			if(noteList.Count > 0)
			{
			
				foreach (Note it in noteList)
				{
					// Obtenemos los datos de la tarjeta
					string date = it.Date;
					string author = it.Author;
	
					Rect r1 = new Rect(left, aux, slots_width - 95, height);
					GUI.Box (r1, "", "note_contain");
	
					Rect r2 = new Rect(left + 40, aux + 5, slots_width - 95, 300);
					GUI.Label(r2,date);
	
					Rect r3 = new Rect(left + 178, aux + 5, slots_width - 95, 300);
					GUI.Label(r3,author);
				

					//Show onScreenNote
					if(onScreenNote == null &&  GUI.Button(r1, "")) {
						onScreenNote = it.Image;
						GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFade>().StartFade(new Color(0f,0f,0f,0.5f),0.25f);
					}
				 
					aux += height;
		
				}
		 
			}

		GUI.EndGroup();
	} // fin del metodo

	/// <summary>
	/// SEPARADOR MENUS INVENTARIO
	/// <summary>

	// Funcion que muestra los tapes del inventario
	protected void ShowTapeList()
	{
		// Datos pintar tapes
		int height = 33; // altura del boton
		int left = 37 + 0;
		int col_pos = 78; // Posición inicial del first item
		int aux = col_pos;

		GUI.BeginGroup(new Rect((Screen.width - slots_width) / 2, 100 - heightInventoryMinus, slots_width, slots_height));
		
		if(tape_list.Count > 0)
		{
			
			// para mostrar de mas reciente a mas antiguo, efecto trucho
			List<Tape> recientes = new List<Tape>(tape_list);
			recientes.Reverse();
			foreach (Tape it in recientes)
			{
				// Obtenemos los datos de la tarjeta
				string date = it.GetOutputDateTime();
				string ch = it.GetTapeCharacter();

				Rect r1 = new Rect(left, aux, slots_width - 95, height);
				GUI.Box (r1,"", "tape_contain");

				Rect r2 = new Rect(left + 40, aux + 5, slots_width - 95, 300);
				GUI.Label(r2,date);

				Rect r3 = new Rect(left + 178, aux + 5, slots_width - 95, 300);
				GUI.Label(r3,ch);

				//boton de play o stop

				Rect r4 = new Rect(left + 6, aux + 8, 21, 15);
				
				if(it.isPlaying()) {
					btnPlayStyle = "tape_pause";
				} else {
					btnPlayStyle = "tape_play";
				}

				if(GUI.Button(r4, "", btnPlayStyle)) {
					// paramos todos los tapes, como podria hacerlo desde pILLBOX, que solo puede estar un tape a la vez sonando
					if(it.isPlaying()) {
						StopAllTapes();
					} else {
						StopAllTapes();
						it.Play();
					}
				}
				
				aux += height;
				
			}
			
		}
		
		GUI.EndGroup();

	} // fin del metodo


	// Pintar pantallas
	private void RenderInventory()
	{
		GUI.Box(new Rect((Screen.width - slots_width) / 2, 100 - heightInventoryMinus , slots_width, slots_height),"Inventory");
	}
	
	private void RenderTapeScreen()
	{
		GUI.Box (new Rect((Screen.width - slots_width) / 2, 100 - heightInventoryMinus , slots_width, slots_height),"Tapes", styleTapesBG);
	}

	private void RenderNoteScreen() {
		GUI.Box (new Rect((Screen.width - slots_width) / 2, 100 - heightInventoryMinus , slots_width, slots_height),"Tapes", styleTapesBG);
	}

	/// <summary>
	/// Guardar y cargar partida
	/// </summary>
	public void GuardarItems () {
		int contador = 0;
		foreach (Item objeto in inventory_items) {
			string s = objeto.id.ToString() + "-" + objeto.quantity.ToString();
			string tag = "SaveData.ogt?tag=Inventario-Items" + contador.ToString();
			ES2.Save(s,tag);
			contador++;
		}
	}

	// Rebuscar en el mundo de unity 3d los items para poder pasar la referencia o hacer una copia
	public void CargarItems () {
		
		for(int i = 0; i < 15; i ++) {
			string tag = "SaveData.ogt?tag=Inventario-Items" + i.ToString();
			string id = ES2.Load<string>(tag);

			string[] idPart = id.Split('-');

			Item[] escenaItems= FindObjectsOfType(typeof(Item)) as Item[];

			if(idPart[0] == "0") {
				inventory_items[i] = emptyItem;
			} else {
				foreach (Item it in escenaItems) {
					
					if(!it.GetComponent<Renderer>().enabled && it.id == idPart[0]) { // Si no se ve (object Pick up); chocolatina no se ve
						inventory_items[i] = it;
						inventory_items[i].SubstractQuantity(inventory_items[i].quantity - 1);
						inventory_items[i].AddQuantity(int.Parse(idPart[1]) - 1, false, false);
						break;
					}

				}
			}
		}
	}

	public void GuardarCollItems () {
		int contador = 0;

		ES2.Save(collectable_items.Count, "SaveData.ogt?tag=cantidadCollItems" );

		foreach (Item objeto in collectable_items) {
			string s = objeto.id.ToString() + "-" + objeto.quantity.ToString();
			string tag = "SaveData.ogt?tag=Collectable-Items" + contador.ToString();
			ES2.Save(s,tag);
			contador++;
		}
	}

	// Rebuscar en el mundo de unity 3d los items para poder pasar la referencia o hacer una copia
	public void CargarCollItems () {
		if(ES2.Exists ("SaveData.ogt?tag=cantidadCollItems")) { // NO SE PORQUE SE BLOQUEA A VECES
			collectable_items.Clear();

			int cantidadColeccionable	= ES2.Load<int>("SaveData.ogt?tag=cantidadCollItems");

			for(int i = 0; i < cantidadColeccionable; i ++) {
				string tag = "SaveData.ogt?tag=Collectable-Items" + i.ToString();
				string id = ES2.Load<string>(tag);
				
				string[] idPart = id.Split('-');
				collectableItem[] escenaItems= FindObjectsOfType(typeof(collectableItem)) as collectableItem[];
				
				if(idPart[0] == "0") {
					collectable_items.RemoveAt(i);
				} else {
					foreach (collectableItem it in escenaItems) {
						
						if(!it.GetComponent<Renderer>().enabled && it.id == idPart[0]) { // Si no se ve (object Pick upS)
							collectable_items.Add(it);
							it.quantity = int.Parse(idPart[1]);
							break;
						}
					}
				}
			}
		}
	}
}
