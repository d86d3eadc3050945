/*
 * Runs the first-person player each frame. It casts a short ray ahead, sets the crosshair icon
 * from the tag of whatever it hits, and, on the Use button, hands that object to its own
 * component: doors, drawers, pickups, tapes, recipes, notes, the save machine, the safe and the
 * crafting table. It also holds health, adrenaline and flashlight battery, and draws them in
 * OnGUI. Update drains the battery and applies the camera effects, and Damage uses adrenaline to
 * soak hits. A lethal hit freezes control, fades picture and sound, and the LoadLevel coroutine
 * reloads the scene. The shared jeringaColor tint, brightened in OnGUI, drives the strength of the
 * camera effects in Update.
 */
using UnityEngine;
using System.Collections;
using System;

public class Player : MonoBehaviour {
		
 	private float anchoPastillaVida;
	/// <summary>
	/// Time before which further hits are ignored; Damage sets it two seconds ahead after each hit.
	/// </summary>
	private float tiempoUltimoDano;
	/// <summary>
	/// Seconds of adrenaline left; it counts down in Countdown and loses 10 per absorbed hit in
	/// Damage.
	/// </summary>
	private int contadorAdrenalina;
	/// <summary>
	/// Pixel width of the adrenaline bar; setAdrenalina starts it at 2.5 per second of duration, so
	/// Countdown's 2.5 per tick empties it in step with the counter.
	/// </summary>
	private float anchoAdrenalinaActual;
	private bool hayAdrenalina;
	
	/// <summary>
	/// Filled by the raycast in Update and read by every tag branch in the same frame.
	/// </summary>
	RaycastHit hit = new RaycastHit();
	public float rayCastDistance = 1.5f;
	
	/// <summary>
	/// Shown with the recorder art in OnGUI only while it is non-empty.
	/// </summary>
	protected string character_name = string.Empty; // CC_EXT
	/// <summary>
	/// Cleared on death to hide the HUD, and restored in LoadLevel.
	/// </summary>
	private bool showGUI = true;
	
	
	/// <summary>
	/// Health units; setVida caps it at maxVida, and the HUD bar is 122 pixels split across maxVida
	/// units.
	/// </summary>
	public int vida = 3;	// cambio en formato numerico
	private int maxVida = 9;
	public int duracionAdrenalina = 30;
	public int escudo;
	private int maxEscudo = 3;
	public int batPila;
	/// <summary>
	/// Flashlight battery in seconds; Update drains it while the light is on and batPila derives
	/// the bar count from it.
	/// </summary>
	public float tiempoPila = 300f;
	private Rect posicionBarraVida;
	private Rect posicionBarraEscudo;
	/// <summary>
	/// Tint of the health bar; its red channel above 0.7 also sets how strong the syringe and
	/// damage camera effects are in Update.
	/// </summary>
	private Color jeringaColor = new Color(1, 1, 1, 1);

	private Crosshair crosshairOb;
	private Inventory inventory;	//inventory
	private IObject puertaOb;	//INTERFAZ puerta
	private IObject Interacted;	//Guarda el objeto que se interactuó

	//Texturas player
	public Texture grabadora;
	public Texture notaGrabadora;
	public Texture pilaEntera;
    public Texture pilaBarras;
	public Texture vidaDerecha, vidaIzquierda, vidaBarra;
	public Texture adrenalinaDerecha, adrenalinaIzquierda, adrenalinaBarra;

	//Texturas HUD
	public Font font;
	public bool linternaEquipada = false;
	
	// get the reference to all the important objects once at start
	private GameObject scripts;		//get inventory connection to 'scripts' object
	private GameObject player;		//get inventory connection to 'player' object
	private bool soundFade;
	/// <summary>
	/// Cached on first use during the sound fade, so sources created later are not faded.
	/// </summary>
	private AudioSource[] allAudioSources;
	private GameObject _attacker;
	private bool vidaCambio;
	private AudioSource audioSourceItem;
	private float anchoVidaActual;
	public bool efectoJeringa = false;
	public bool efectoDamage = false;
	public bool efectoElectricidad = false;
	private float efectoElectricidadTime;
	
	public GameObject linternaPrefab;
	public GameObject zippoPrefab;
	private GameObject luz_linterna;
	private RecetasContainer recetasContainer;

	public AudioClip quejido1;
	public AudioClip quejido2;
	public AudioClip quejido3;
	public AudioClip quejido4;


	//Lista de objetos que puede interactuar el player
	private System.Collections.ArrayList objetos_interactuables = new System.Collections.ArrayList(100); 

	/// <summary>
	/// Looks up the tagged scene objects and their components once. Every later method uses these
	/// references without checking them again.
	/// </summary>
	void Awake ()
	{
		// get the global connection to the Inventory script on the 'scripts' GameObject
		scripts = GameObject.FindGameObjectWithTag("scripts");

		// get the global connection to the 'player' GameObject
		player = GameObject.FindGameObjectWithTag("Player");
		
		// May be null; the battery drain in Update checks for that before reading its Light.
		luz_linterna = GameObject.FindGameObjectWithTag("luz_linterna");

        // get the global connections on app start
		// inventory on the Lore object (placed on scripts)
		inventory = scripts.GetComponent<Inventory>();

		// recipes container (placed on scripts)
		recetasContainer = scripts.GetComponent<RecetasContainer>();

		// set up the position of the health bar

		// desde la esquina inferior derecha de la pantalla lo situo 100 pixeles arriba y 40 a la izquierda, anchura de 32 y altura de 32
		posicionBarraVida = new Rect(Screen.width-40, Screen.height-100, 32, 32);
		// posición de la barra del escudo
		posicionBarraEscudo = posicionBarraVida;
        // The shield slot sits 37 pixels below the health slot, the same size.
        posicionBarraEscudo.y += 37;

		// get component Crosshair
		crosshairOb = transform.GetComponent("Crosshair") as Crosshair;
		
		//Guarda todos los objetos interactuables del juego
		objetos_interactuables.Add("cajon");
		objetos_interactuables.Add("puerta");
		objetos_interactuables.Add("vidaPickable");
		objetos_interactuables.Add("adrenalinaPickable");
		objetos_interactuables.Add("ladderPickable");
		objetos_interactuables.Add("keyPickable");
		objetos_interactuables.Add("tapePickable");
		objetos_interactuables.Add("pilaPickable");
		objetos_interactuables.Add("picklockPickable");
		objetos_interactuables.Add("armarioPuerta");
		objetos_interactuables.Add("puertaCorredera");
		objetos_interactuables.Add("ladder_item");
		objetos_interactuables.Add("puertaNivel");
		objetos_interactuables.Add("maquinaGuardado");
		objetos_interactuables.Add("CajaFuerte");
		objetos_interactuables.Add("zippo pickable");
		objetos_interactuables.Add("linterna pickable");
		objetos_interactuables.Add("draggable"); // Objetos a arrastrar
		objetos_interactuables.Add("arrastrar");
		objetos_interactuables.Add("mesa crafteo");
		objetos_interactuables.Add("receta");
		objetos_interactuables.Add("collectable");
		objetos_interactuables.Add("bengala");
		objetos_interactuables.Add("mascara gas");
		objetos_interactuables.Add("nota");
		objetos_interactuables.Add("puerta2");

		// Starts the counter full; Awake runs after the serialized value of duracionAdrenalina is
		// applied.
		contadorAdrenalina = duracionAdrenalina;
		
	}
	
	// Use this for initialization
	void Start () {

		// A separate source on the main camera plays pickup sounds, so they keep playing after the
		// picked object is hidden.
		audioSourceItem = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<AudioSource>();
	
		audioSourceItem.playOnAwake = false;
		// A Doppler level of zero keeps the player's movement from shifting the pitch of these
		// sounds.
		audioSourceItem.dopplerLevel = 0;
	}
	
	 /// <summary>
	 /// Each frame: raycast and crosshair, then the Use interactions, then the sound fade, battery
	 /// drain and camera effects. An early return in the Use block skips the later steps for that
	 /// frame.
	 /// </summary>
	 void Update () {

		// CAST RAY AS FAR AS VARIABLE "rayCastDistance" -----------------------------
		bool hitSomething = Physics.Raycast(transform.position+transform.forward*.6f, transform.forward, out hit, rayCastDistance);
		Debug.DrawRay(transform.position+transform.forward*.6f, transform.forward, Color.red);

		// ----------------------------------------------------------------------------

		if (hitSomething) 
		{
			string hitTag = hit.transform.tag;
			if (objetos_interactuables.Contains(hitTag)) {
				
				
				if(hitTag == "cajon" || hitTag == "puerta" || hitTag == "armarioPuerta" || hitTag == "puertaNivel" || hitTag == "puertaCorredera" || hitTag == "puerta2")
				{
					// A door marked for lockpicking shows the lockpick icon before any locked
					// check.
					if(hitTag == "puerta" && hit.transform.gameObject.GetComponent<PuertaVieja>().picklock.picklock){
						crosshairOb.currentTexture = crosshairOb.picklock;
					} else if(hitTag == "puerta" && hit.transform.gameObject.GetComponent<PuertaVieja>().locked
						&& !hit.transform.gameObject.GetComponent<PuertaVieja>().tieneLlave) {
						// Scans the inventory for an item whose room matches the door's. On a
						// match the door is marked as having its key, so from the next frame this
						// branch fails and the plain door icon shows.
						foreach(Item item in inventory.inventory_items)
						{
							if(item.GetRoom() == hit.transform.gameObject.GetComponent<PuertaVieja>().room)
							{
								hit.transform.gameObject.GetComponent<PuertaVieja>().tieneLlave = true;
								break;
							}

						}
						crosshairOb.currentTexture = crosshairOb.locked;
					} else if(hitTag == "puertaNivel" && hit.transform.gameObject.GetComponent<ChangeLevel>().locked 
						&& !hit.transform.gameObject.GetComponent<ChangeLevel>().tieneLlave) {
						// Same key scan as for old doors, against the level-change door's room.
						foreach(Item item in inventory.inventory_items)
						{
							if(item.GetRoom() == hit.transform.gameObject.GetComponent<ChangeLevel>().room)
							{
								hit.transform.gameObject.GetComponent<ChangeLevel>().tieneLlave = true;
								break;
							}
						}
						
						crosshairOb.currentTexture = crosshairOb.locked;
					} else {
						crosshairOb.currentTexture = crosshairOb.door;
					}

					
				} else if(hitTag == "tapePickable" || hitTag == "ladderPickable" || hitTag == "vidaPickable" || hitTag == "keyPickable"
				|| hitTag == "pilaPickable" || hitTag == "picklockPickable" || hitTag == "receta" || hitTag == "zippo pickable" || hitTag == "linterna pickable"
				|| hitTag == "collectable" || hitTag == "bengala" || hitTag == "mascara gas" || hitTag == "nota")
				{
					crosshairOb.currentTexture = crosshairOb.item;
					
				} else if(hitTag == "CajaFuerte" || hitTag == "mesa crafteo") {
					crosshairOb.currentTexture = crosshairOb.gear;
				} else if(hitTag == "maquinaGuardado"){
					crosshairOb.currentTexture = crosshairOb.save;
				} else if(hitTag == "draggable" || hitTag == "arrastrar") {
					// The drag icon changes to the held state while the secondary button is
					// pressed, either as a button or as an axis.
					if(Input.GetButton("Fire2") || Input.GetAxis("Fire2") > 0) {
						crosshairOb.currentTexture = crosshairOb.picked;
					} else {
						crosshairOb.currentTexture = crosshairOb.pick;
					}
				} else {
					crosshairOb.currentTexture = crosshairOb.normal;
				}
			} else if (Camera.main.GetComponent<DragObject_Camera>().objectGrab == null) {
				crosshairOb.currentTexture = crosshairOb.normal;
			} else {
				crosshairOb.currentTexture = crosshairOb.picked;
			}	
			
			// Cuando pulsas el botón derecho del ratón, lanza un rayo
			if(Input.GetButton("Use") || Input.GetButton("Fire1"))
			{
				Debug.DrawRay(transform.position, transform.forward,Color.green);
			}

			
			// Use is read once per press. The checks below leave Update entirely while the
			// inventory, crafting table or safe is open, so a press meant for that screen does not
			// also trigger an object.
			if(Input.GetButtonDown("Use"))
			{
				//RETURN SI EL INVENTARIO 
				if(inventory.activate == true)
				{
					return;
				}
				
				// RETURN SI LA MESA DE CRAFTEO ESTA ACTIVADA
		        if (GameObject.FindGameObjectWithTag("mesa crafteo") != null && GameObject.FindGameObjectWithTag("mesa crafteo").GetComponent<CraftingTableGUI>().showGUI == true)
				{
					return;
				}

				if (GameObject.FindGameObjectWithTag("CajaFuerte") != null && GameObject.FindGameObjectWithTag("CajaFuerte").GetComponent<CajaFuerte>().activate == true)
				{
					return;
				}

                if (GameObject.FindGameObjectWithTag("CajaFuerte") != null && GameObject.FindGameObjectWithTag("CajaFuerte").GetComponent<CajaFuerte>().activate == true)
				{
					return;
				}
				
				if(hitTag == "cajon")
				{	
					hit.transform.gameObject.GetComponent<Cajon>().Interact();
				} 
				else if(hitTag == "puerta")
				{
					// A door carrying the level-2 event script hands the press to that event
					// instead of opening normally; 2.2 is passed straight to Interact.
					if (hit.transform.GetComponent<eventoAbrirPuertaLvl2>()==null) { 
						hit.transform.gameObject.GetComponent<PuertaVieja>().Interact(true, 2.2f);
					}
					else
					{
						hit.transform.gameObject.GetComponent<eventoAbrirPuertaLvl2>().Activar();
					}
				}
				else if(hitTag == "puertaNivel")
				{
					// Only raises the flag; the ChangeLevel component does the level change
					// itself.
					hit.transform.gameObject.GetComponent<ChangeLevel>().entrar = true;
				}
				else if(hitTag == "armarioPuerta")
				{
					hit.transform.gameObject.GetComponent<ArmarioPuerta>().Interact();
				}
				else if(hitTag == "puertaCorredera")
				{
					hit.transform.gameObject.GetComponent<PuertaCorredera>().Interact();
				}			
				else if(hitTag == "vidaPickable" || hitTag == "pilaPickable")
				{	
					// Pickups follow one pattern: add one to the inventory, call Pick, hide the
					// renderer and disable the collider, then play the item's sound. The object is
					// not destroyed, so its Item component still exists after it enters the
					// inventory.
					Item item = hit.transform.GetComponent<Item>(); // Agarra las cosas de su script item
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;

					audioSourceItem.PlayOneShot(item.GetAudioPick());
				}	
				else if(hitTag == "adrenalinaPickable")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1, item, true);
					// Adrenaline pickups are destroyed right after being added, unlike the other
					// pickups, and play no sound.
					Destroy(hit.transform.gameObject);
				}	
				else if(hitTag == "keyPickable")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;

					audioSourceItem.PlayOneShot(item.GetAudioPick());

					// Picking up the key that carries this marker script drops the named vent
					// cover, by turning on gravity and physics for its rigidbody.
					if(hit.transform.GetComponent<cogerLlaveGusano>() != null)
					{
						GameObject.Find("Tapa_Ventilacion_cae").rigidbody.useGravity = true;
						GameObject.Find("Tapa_Ventilacion_cae").rigidbody.isKinematic = false;
					}
				}
				else if(hitTag == "picklockPickable")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;

					audioSourceItem.PlayOneShot(item.GetAudioPick());
				}
				else if(hitTag == "ladderPickable")
				{	
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;

					audioSourceItem.PlayOneShot(item.GetAudioPick());
				}

				else if(hitTag == "tapePickable")
				{		
					// The tape object is kept but made invisible and has its children destroyed.
					// It is then parented to the main camera, so its playback follows the listener
					// after all other tapes are stopped.
					Tape tape = hit.transform.GetComponent<Tape>();

					inventory.AddTape(tape);

					hit.collider.enabled = false;	//DESACTIVA MESH COLLIDER
					hit.transform.renderer.renderer.enabled = false;		//DESACTIVA MESH RENDER

					//DESTROY ALL CHILDREN
					foreach (Transform child in hit.transform)
					{
						Destroy(child.gameObject);
					}
					hit.transform.parent = Camera.main.transform;
					inventory.StopAllTapes();
					
					
					tape.Play();
					
					// A tape with a vision event records its start time and turns on the contrast
					// effect on the camera.
					if(tape.GetComponent<EventoVisionGrabadora>() != null)
					{
						tape.GetComponent<EventoVisionGrabadora>().timePlay = Time.time;
						Camera.main.GetComponent<ContrastEnhance>().enabled = true;
					}
					
					EventoVisionGrabadora[] eventosGrab;
					// Only one vision event is kept: every script after the first in the returned
					// array is destroyed.
					eventosGrab = FindObjectsOfType<EventoVisionGrabadora>();
					if(eventosGrab.Length > 1) {
						int count = 0;
						foreach(EventoVisionGrabadora script in eventosGrab) {
							if(count != 0)
							{
								Destroy(script);
							}
							count ++;
						}
					}
				}
				else if(hitTag == "maquinaGuardado")
				{
					// The save machine and the safe only open while the pause menu is not paused.
					if(scripts.GetComponent<PauseMenu>().paused == false)
					{
						hit.transform.GetComponent<MaquinaGuardado>().activate = true;
					}

				}
				else if(hitTag == "CajaFuerte")
				{
					if(scripts.GetComponent<PauseMenu>().paused == false)
					{
						hit.transform.GetComponent<CajaFuerte>().activate = true;
					}

				}
				else if(hitTag == "zippo pickable")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;
		
					// The lighter also hides its first child's renderer, so the model's child part
					// disappears too.
					hit.transform.GetChild(0).gameObject.renderer.enabled = false;
					
					audioSourceItem.PlayOneShot(item.GetAudioPick());
				}
				else if(hitTag == "linterna pickable")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;

					audioSourceItem.PlayOneShot(item.GetAudioPick());
				}
				
				else if(hitTag == "mesa crafteo")
				{
					if(scripts.GetComponent<PauseMenu>().paused == false)
					{
						hit.transform.GetComponent<CraftingTableGUI>().Show();
					}
				}
				else if(hitTag == "receta")
				{
					int i = 0;
					// Adds each Receta component on the object in turn; i counts along with the
					// foreach, so both walk the same component list.
					foreach(Receta script in hit.transform.gameObject.GetComponents<Receta>())
					{
						recetasContainer.AddReceta(script.transform.GetComponents<Receta>()[i],true);
						i ++;
					}

					// The sound comes from the first Receta component. The object is then hidden,
					// and an attached in-game note is also taken into the inventory.
					audioSourceItem.PlayOneShot(hit.transform.gameObject.GetComponent<Receta>().GetAudioPick());
					
					hit.transform.gameObject.renderer.enabled = false;

					hit.transform.gameObject.collider.enabled = false;

					if(hit.transform.GetComponent<InGameNote>() != null)
					{
						Note note_in_game = hit.transform.GetComponent<InGameNote>().PickUp();
						inventory.AddNote(note_in_game);
					}
				}
				else if(hitTag == "collectable")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;

					audioSourceItem.PlayOneShot(item.GetAudioPick());
				}
				else if(hitTag == "bengala")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();
                    try
                    {
                        // Other listeners learn of the flare pickup through the messenger. A
                        // failed broadcast is only logged, so the pickup still completes.
                        Messenger.Broadcast<Item>("bengalaPickUp", item);
                    }
                    catch (Messenger.BroadcastException e)
                    {
                        Debug.Log(e.Message);
                    }

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;
				}
				else if(hitTag == "mascara gas")
				{
					Item item = hit.transform.GetComponent<Item>();
					inventory.AddItem(1,item,true);
					item.Pick();

					hit.transform.gameObject.renderer.enabled = false;
					hit.transform.gameObject.collider.enabled = false;

					audioSourceItem.PlayOneShot(item.GetAudioPick());
				}
				else if(hitTag == "nota")
				{
					// Notes are moved into the inventory and the world object is destroyed.
					Note note_in_game = hit.transform.GetComponent<InGameNote>().PickUp();
					inventory.AddNote(note_in_game);
					
					Destroy(hit.transform.gameObject);
				}
				else if(hitTag == "puerta2")
				{
					hit.transform.gameObject.GetComponent<Puerta2>().Interact();
				}
			}
			else if(hitTag == "maquinaGuardado" && Input.GetButtonDown("Fire1") && scripts.GetComponent<PauseMenu>().paused == false) {
				hit.transform.GetComponent<MaquinaGuardado>().activate = true;
			}
		}
		else if(!hitSomething)
		{
			// With nothing in range, the crosshair shows only whether an object is being dragged.
			if (Camera.main.GetComponent<DragObject_Camera>().objectGrab == null) {
				crosshairOb.currentTexture = crosshairOb.normal;
			} else {
				crosshairOb.currentTexture = crosshairOb.picked;
			}	
		}	

		// After death, each frame lowers all cached audio by 0.5 per second, except the source
		// whose clip is named GameOver, so silence comes within about two seconds.
		if (soundFade) {
			if (allAudioSources==null) {
				allAudioSources = FindObjectsOfType<AudioSource>();	
			}
			foreach (AudioSource sound in allAudioSources) {
				if (sound && sound.clip!=null && sound.clip.name!="GameOver") {
					sound.volume-=0.5f*Time.deltaTime;
				}
			}
		}

		// The battery drains only while the flashlight is equipped and its light is on. Example:
		// tiempoPila 500 gives (500+150)/300 = 2.17, rounded to 2 bars; 200 gives 1.17, rounded to
		// 1.
		if(tiempoPila >= 0 && linternaEquipada && luz_linterna != null && luz_linterna.GetComponent<Light>().enabled)
		{
			tiempoPila -= Time.deltaTime;
			int baterias=300;
			float numero=(tiempoPila+(baterias/2))/baterias;
			batPila=Mathf.RoundToInt(numero);
		}	

		// Camera effects freeze while time is stopped, for example in a pause.
		if(Time.timeScale != 0)
		{
			// The syringe glow lasts while the tint's red is above 0.7. With red at 1, saturation
			// is 0.9, bloom 1.5 and exposure 0.6, all falling to zero as the tint settles back.
			if(efectoJeringa && jeringaColor.r > 0.7f) {
				Camera.main.GetComponent<ColorCorrectionCurves>().saturation2 = (jeringaColor.r-0.7f) * 3;
				Camera.main.GetComponent<Bloom>().bloomIntensity2 = (jeringaColor.r-0.7f) * 5;
				Camera.main.GetComponent<Tonemapping>().exposureAdjustment2 = (jeringaColor.r-0.7f) * 2;
			} else {
				efectoJeringa = false;
			}
			
			// The damage effect overrides the syringe effect. Its strength also comes from red
			// minus 0.7, and it switches contrast off once the tint reaches 0.7.
			if(efectoDamage && jeringaColor.r > 0.7f) {
				efectoJeringa = false;
				Camera.main.GetComponent<ColorCorrectionCurves>().saturation2 = -(jeringaColor.r-0.7f) * 4;
				Camera.main.GetComponent<ColorCorrectionCurves>().redChannel2 = (jeringaColor.r-0.7f) * 5;
				Camera.main.GetComponent<Bloom>().bloomIntensity2 = -(jeringaColor.r-0.7f);
				Camera.main.GetComponent<Tonemapping>().exposureAdjustment2 = -(jeringaColor.r-0.7f) * 2;
				Camera.main.GetComponent<ContrastEnhance>().enabled = true;
				Camera.main.GetComponent<ContrastEnhance>().intensity2 = (jeringaColor.r-0.7f);
			} else if(efectoDamage) {
				efectoDamage = false;
				Camera.main.GetComponent<ContrastEnhance>().enabled = false;
			}
			
			// The electric effect lasts until efectoElectricidadTime, which Damage sets two
			// seconds ahead.
			if(Time.time > efectoElectricidadTime) {
				efectoElectricidad = false;
			} else if(efectoElectricidad) {
				Camera.main.GetComponent<ColorCorrectionCurves>().saturation2 = Mathf.Abs(Time.time - efectoElectricidadTime);
				Camera.main.GetComponent<Tonemapping>().exposureAdjustment2 = Mathf.Abs(Time.time - efectoElectricidadTime);
				// Shakes the controller by a random offset that shrinks with the time left. With 1
				// second left, Range(-1,1) times 10, divided by 100, moves it up to 0.1 units per
				// axis.
				float puntoRandom = UnityEngine.Random.Range(-(efectoElectricidadTime-Time.time), (efectoElectricidadTime-Time.time)) * 10;
				Camera.main.transform.parent.GetComponent<CharacterController>().Move(new Vector3(puntoRandom, puntoRandom, puntoRandom)/100);
			}
		}
			
	}
	
	/// <summary>
	/// Draws the HUD. It also smooths the health bar width, updates the tint and starts the
	/// adrenaline countdown, so these run at the GUI call rate, not once per frame.
	/// </summary>
	void OnGUI () {
		if(showGUI == false)
		{
			return;
		}

		// A negative depth draws this GUI above other OnGUI scripts.
		GUI.depth = -100;
		GUI.color = new Color(0.7f, 0.7f, 0.7f, 1);

		anchoPastillaVida = 122f / maxVida;
		
		// Target width of the bar: with maxVida 9 each unit is 122/9, about 13.6 pixels, so 3
		// health gives about 40.7. The drawn width eases toward it at twice deltaTime per call.
		float nextAnchoVidaActual = vida * anchoPastillaVida;
		
		anchoVidaActual = Mathf.Lerp(anchoVidaActual, nextAnchoVidaActual, Time.deltaTime * 2);
		
		// vidaCambio compares the target width with the rounded animated width, and it picks
		// whether the tint brightens to white or fades to grey below.
		if(nextAnchoVidaActual != Mathf.Round(anchoVidaActual)){
			vidaCambio = true;
		} else {
			vidaCambio = false;
		}
			
		if(hayAdrenalina == true) {
			// Countdown is scheduled once per second only if it is not already running, so
			// repeated GUI calls do not stack timers.
			if(!IsInvoking ("Countdown"))
			{
				InvokeRepeating("Countdown", 1.0f, 1.0f);
			}

		}
		
		GUIStyle myStyle = new GUIStyle();
		myStyle.normal.textColor = Color.gray;
		myStyle.fontSize = 18;
		myStyle.font = font; 

		// The recorder art and the character name show only while a name is set and the game is
		// not paused.
		if(character_name.Length != 0 && scripts.GetComponent<PauseMenu>().paused == false) {	//CC_EXT
			GUI.DrawTexture(new Rect(5, 5, notaGrabadora.width, notaGrabadora.height), notaGrabadora);
			GUI.DrawTexture(new Rect (0, 10, grabadora.width, grabadora.height), grabadora);
			GUI.Label(new Rect(20, 15, 200, 30),character_name, myStyle);
		}
		
		//si esta cogida dibujo la bateria
		if(linternaEquipada == true) {
			GUI.DrawTexture(new Rect(30, Screen.height-50, pilaEntera.width, pilaEntera.height), pilaEntera);
            pilaBarras.wrapMode = TextureWrapMode.Repeat;
            // The bar rectangle and its UV both scale with batPila in sixths of the texture, so
            // the repeat wrap tiles whole bars. The pixel width uses integer division by 6.
            GUI.DrawTextureWithTexCoords(new Rect(35, Screen.height - 45, pilaBarras.width / 6 * batPila, pilaBarras.height),
                pilaBarras, new Rect(0, 0, 0.16666667f * batPila, 1), true);
		}
		
		GUI.DrawTexture(new Rect(Screen.width - 390, 60, vidaIzquierda.width, vidaIzquierda.height), vidaIzquierda);

		if(vidaCambio)  {
			jeringaColor = Color.Lerp(jeringaColor, Color.white, Time.deltaTime);
		} else {
			jeringaColor = Color.Lerp(jeringaColor, new Color(0.7f, 0.7f, 0.7f, 1), Time.deltaTime);
		}
		
		GUI.color = jeringaColor;

		vidaBarra.wrapMode = TextureWrapMode.Repeat;
			// The health bar grows leftward from 173 pixels inside the right edge. Its UV takes a
			// tenth of the texture per health unit, so 3 health samples 0.3 of it.
			GUI.DrawTextureWithTexCoords(new Rect(Screen.width - (173 + anchoVidaActual), 65, anchoVidaActual, vidaBarra.height),
				vidaBarra, new Rect(0, 0, 0.1f*vida, 1), true);
		
		GUI.color = new Color(0.7f, 0.7f, 0.7f, 1);

		GUI.DrawTexture(new Rect(Screen.width - 310, 50, vidaDerecha.width, vidaDerecha.height), vidaDerecha);

		GUI.DrawTexture(new Rect(Screen.width - 312, 122, adrenalinaIzquierda.width, adrenalinaIzquierda.height), adrenalinaIzquierda);
		// The adrenaline bar likewise grows leftward from 160 pixels inside the right edge, with
		// width anchoAdrenalinaActual.
		GUI.DrawTexture(new Rect(Screen.width - (160 + anchoAdrenalinaActual), 127, anchoAdrenalinaActual, adrenalinaBarra.height), adrenalinaBarra);
		GUI.DrawTexture(new Rect(Screen.width - 245, 115, adrenalinaDerecha.width, adrenalinaDerecha.height), adrenalinaDerecha);

	}

	/// <summary>
	/// Adrenaline absorbs a hit first: 10 seconds come off the counter and 10 pixels off the bar.
	/// With 30 seconds and 75 pixels one hit leaves 20 and 65, and a hit with 10 or fewer left ends
	/// it. Without adrenaline, a hit counts only while health is above zero and the two-second
	/// cooldown has passed.
	/// </summary>
	public void Damage(int damage, Vector3 direccion, int efecto = 0, bool sonar = true) {

		 if(hayAdrenalina == true)
		 {
			if(contadorAdrenalina - 10 <= 0)
			{
				hayAdrenalina = false;
				contadorAdrenalina = duracionAdrenalina;
				anchoAdrenalinaActual = 0;
				CancelInvoke ("Countdown");
			} else {
				contadorAdrenalina -= 10;
				anchoAdrenalinaActual -= 10;
			}
			
		 }else{
			if(vida > 0 && tiempoUltimoDano < Time.time)
			{

				// A lethal hit clamps health to 0, destroys a Worm attacker, hides the HUD and
				// blocks pausing, looking, moving, crouching and both inventories. It then starts
				// a four-second fade to black, the sound fade and the reload, all undone in
				// LoadLevel.
				if(vida - damage <= 0)
				{
					vida = 0;
					
					if(_attacker && "Worm" == _attacker.tag)
					{
						Destroy(_attacker);
					}
					
					showGUI = false;
					
					scripts.GetComponent<PauseMenu>().canPause = false;
					player.GetComponent<MouseLook>().enabled = false;
					Camera.main.GetComponent<MouseLook>().enabled = false;
					player.GetComponent<CharacterMotor>().canControl = false;
					player.GetComponent<Agacharse>().enabled = false;
					scripts.GetComponent<inventarioRapido>().canUse = false;
					scripts.GetComponent<Inventory>().canOpen = false;
					Screen.lockCursor = false;
					
					StartCoroutine(LoadLevel(4F, "01_Crows_Eye_Planta_3"));
					Camera.main.GetComponent<CameraFade>().StartFade(Color.black, 4f);
					
					soundFade = true;
				}else if(tiempoUltimoDano < Time.time){
					vida -= damage;

					//Sonido de quejido
					if (sonar) {
						// Random.Range with ints excludes the upper bound, so sonido is 1 to 3.
						// With the gas mask active, quejido4 plays regardless.
						int sonido = UnityEngine.Random.Range(1,4);
						Camera.main.GetComponent<Breathing>().breathing_source.volume = 0.5f;
						if(Camera.main.GetComponent<mascaraGas>().activado == true )
						{
							Camera.main.GetComponent<Breathing>().breathing_source.PlayOneShot(quejido4);
						} else if(sonido == 1)
						{
							Camera.main.GetComponent<Breathing>().breathing_source.PlayOneShot(quejido3);
						} else if(sonido == 2)
						{
							Camera.main.GetComponent<Breathing>().breathing_source.PlayOneShot(quejido2);
						} else {
							Camera.main.GetComponent<Breathing>().breathing_source.PlayOneShot(quejido1);
						}
					}
				
					// Pushes the character controller on the parent along the hit direction.
					transform.parent.GetComponent<CharacterMotor>().SetVelocity(direccion);

				
					// efecto 1 starts the damage tint effect and 2 the two-second electric shake;
					// any other value adds no effect.
					if(efecto == 1)
					{
						efectoDamage = true;
					} else if(efecto == 2) {
						efectoElectricidad = true;
						efectoElectricidadTime = Time.time + 2;
					}
					
					// Gives two seconds of immunity after this hit.
					tiempoUltimoDano = Time.time + 2;
				}
			}
		}

	}
	

	/// <summary>
	/// Draws the texture valorBarra times. It shifts the rectangle left by distanciaEnX before
	/// every draw, the first included, so zero draws all copies in one place.
	/// </summary>
	private void DibujarTextura(int valorBarra, Rect posicion, Texture textura, float distanciaEnX)
	{
		for (int i = 0 ; i < valorBarra ; i++)
		{ 
			if(distanciaEnX != 0)
			{
				posicion.x -= distanciaEnX;
			}
			GUI.DrawTexture(posicion,textura);
		}
	}

	/// <summary>
	/// Waits for the fade, then restores every control the death sequence disabled and reloads the
	/// currently loaded scene by index.
	/// </summary>
	IEnumerator LoadLevel (float delay, string level) {
		//apply a delay before loading the level
		//lets the camera fade settle
		yield return new WaitForSeconds (delay);
		
		soundFade = false;
		
		showGUI = true;

		scripts.GetComponent<PauseMenu>().canPause = true;
		player.GetComponent<MouseLook>().enabled = true;
		Camera.main.GetComponent<MouseLook>().enabled = true;
		player.GetComponent<CharacterMotor>().canControl = true;
		player.GetComponent<Agacharse>().enabled = true;
		scripts.GetComponent<inventarioRapido>().canUse = true;
		scripts.GetComponent<Inventory>().canOpen = true;
		Screen.lockCursor = false;
		
		Camera.main.GetComponent<CameraFade>().StartFade(Color.clear, 1f);

		Application.LoadLevel (Application.loadedLevel);
	}

	/// <summary>
	/// Called once a second while adrenaline is active. Each tick takes 1 second and 2.5 pixels
	/// off, and adrenaline ends, resetting the counter and bar, when either reaches zero.
	/// </summary>
	void Countdown()
	{
		
		if((contadorAdrenalina -= 1) <= 0){
			
			hayAdrenalina = false;
			contadorAdrenalina = duracionAdrenalina;
			anchoAdrenalinaActual = 0;
			CancelInvoke ("Countdown");
		} else {
		
			anchoAdrenalinaActual -= 2.5f;
			
			if(anchoAdrenalinaActual <= 0)
			{
				hayAdrenalina = false;
				contadorAdrenalina = duracionAdrenalina;
				anchoAdrenalinaActual = 0;
				CancelInvoke ("Countdown");
			}
		}

	}
	
	/// <summary>
	/// Adds health only if the result stays at or below maxVida. For example 8 plus 2 would give
	/// 10, so it returns false and leaves health unchanged. Negative amounts pass the check.
	/// </summary>
	public bool setVida(int vida)
	{

		if(this.vida + vida <= maxVida)
		{
			this.vida += vida;
			return true;
		}
		else
		{
			return false;
		}
		
	}

	/// <summary>
	/// Accepts a battery while fewer than 1500 seconds are stored; the sum itself is not capped, so
	/// 1400 plus 300 gives 1700.
	/// </summary>
	public bool setPila(int pila)
	{
		//comprobamos que no recoge una pila tras haberla usado
		if(tiempoPila < 1500)
		{
			tiempoPila+= pila;
			return true;
		}
		else
		{
			return false;
		}
			
	}
	
	/// <summary>
	/// Refills adrenaline: with the default 30 seconds the bar starts at 75 pixels. The countdown
	/// starts from the next OnGUI call.
	/// </summary>
	public void setAdrenalina()
	{
		hayAdrenalina = true;
		contadorAdrenalina = duracionAdrenalina;
		anchoAdrenalinaActual = duracionAdrenalina * 2.5f;
	}
	
	/// <summary>
	/// Adds shield only while the total stays at or below maxEscudo (3); otherwise it is ignored,
	/// with nothing returned.
	/// </summary>
	public void setEscudo(int escudo)
	{
		if(this.escudo + escudo <= maxEscudo)
		{
			this.escudo += escudo;
		}
	}
	
	public int getVida()
	{
		return this.vida;
	}
	
	public int getEscudo()
	{
		return this.escudo;
	}

	public void changeCharacterName(string new_character_name){	//CC_EXT
		character_name = new_character_name;
	}
	
	/// <summary>
	/// Passing true enables, and false disables, the motor and head-bob scripts, wherever
	/// GetCompAndDisable finds them.
	/// </summary>
	public void MakeMovil(bool _bEnabled)
	{
		GetCompAndDisable("CharacterMotor", _bEnabled);
		GetCompAndDisable("HeadBobber", _bEnabled);
	}

	/// <summary>
	/// Turns off looking on the parent, this object and the first child MouseLook, disables the
	/// controller, and hides the crosshair. UnFreeze switches the same components back on.
	/// </summary>
	public void Freeze()
	{
		transform.parent.GetComponent<MouseLook>().enabled = false;
		transform.parent.GetComponent<CharacterController>().enabled = false;
		GetComponent<MouseLook>().enabled = false;
		GetComponentInChildren<MouseLook>().enabled = false;
		GetComponentInChildren<Crosshair>().enabled = false;
	}
	public void UnFreeze()
	{
		transform.parent.GetComponent<MouseLook>().enabled = true;
		transform.parent.GetComponent<CharacterController>().enabled = true;
		GetComponent<MouseLook>().enabled = true;
		GetComponentInChildren<MouseLook>().enabled = true;
		GetComponentInChildren<Crosshair>().enabled = true;
	}

	/// <summary>
	/// Looks for the named component on the parent first and only falls back to this object if the
	/// parent has none. If neither has it, nothing changes.
	/// </summary>
	void GetCompAndDisable(string _Rcomp, bool _bEnabled)
	{
		MonoBehaviour MonoBehav = (MonoBehaviour) transform.parent.GetComponent(_Rcomp);
		if(MonoBehav)
		{
			MonoBehav.enabled = _bEnabled;
		}
		else
		{
			MonoBehav = (MonoBehaviour) transform.GetComponent(_Rcomp);
			if(MonoBehav)
			{
				MonoBehav.enabled = _bEnabled;
			}
		}
	}
	/// <summary>
	/// Kept so a lethal hit from a Worm can destroy that attacker.
	/// </summary>
	public void setAttacker(GameObject attacker) {
		_attacker = attacker;
	}

}
