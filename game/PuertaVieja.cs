using UnityEngine;



	public enum eItem {
	eDoorKey,
	eDoorCrank
}

[System.Serializable]
public class puerta_variables {
	
	public bool picklock;
	
	public bool showBarLock;
	
	public float rotationBar = 150;
	
	public float picklockSteps;
	
	public Texture2D barGUIBack;
	
	public Texture2D barGUIBar;
	
	public Texture2D barGUIOver;
	
}


public class PuertaVieja : MonoBehaviour 
{
	
	bool open = true;
	public bool cambiarSentido;
	public bool CambiarSonidoCerrar;
	public bool openClose;
	public bool locked;
	
	public int room; //Proviene de DaterManager y es calculado cada vez que se instancia una habitación. Evita tener que poner room en el inspector
	
	public string noLlave="Necesitas una llave para abrir esta puerta";

	private Inventory inventory;
	private ShowInfo showinfo;
	private GameObject player;
	private PauseMenu pausemenu;
		
	public AudioClip SoundLocked;
	public AudioClip SoundOpen;
	public AudioClip ClosingDoor;
	
	public float fuerzaAbrir=2.2f;
	
	[HideInInspector] public bool tieneLlave =  false;
		
	bool sonarPuerta=true;
	private bool exit=false;
	
	public puerta_variables picklock;
		
	void Awake () 
	{
		
		inventory = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>();
		showinfo=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ShowInfo>();
	
		player=GameObject.FindGameObjectWithTag("Player");
		pausemenu=GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>();
	}
	
	
	void Update () 
	{

		if (openClose) 
		{
			if (picklock.picklock) 
			{
				picklock.showBarLock=HasNeededItem("501");
				if (!picklock.showBarLock && !audio.isPlaying) 
				{
					showinfo.timeAppear=Time.time;
					showinfo.title=noLlave;
					openClose=!openClose;
					audio.clip=SoundLocked;
					audio.Play();				
				}
				
				if(picklock.showBarLock)
				{
					PickLock();
				}
				
				return;
			}
			
	
			if (locked) 
			{
				foreach (Item item in inventory.inventory_items) 
				{
					if (item.GetRoom () == room) {
						open = false;
						locked = false;
						
						inventory.inventory_items[inventory.inventory_items.IndexOf (item)] = inventory.emptyItem;//Quita los items asociados a la puerta cuando se habre
													
						break;
					}

				}

				if (locked) 
				{
					if (!audio.isPlaying) {
						showinfo.timeAppear = Time.time;
						showinfo.title = noLlave;
						openClose = !openClose;
						audio.clip = SoundLocked;
						audio.Play ();
					}
					return;
				}
			}
			
			Collider[] colliders = Physics.OverlapSphere (collider.bounds.center, 1.0f);
			for (int i = 0; i < colliders.Length; i++) {
				//si tiene Rigidbody lo despierta
				if (colliders [i].transform.rigidbody != null) {
					colliders [i].transform.rigidbody.WakeUp ();
				}
			}
			
			//El número no es optimo, se tienen que calcular los vectores correctamente para hacer suave el giro y no usar este método

			float y=transform.localEulerAngles.y;			
			if(y<=0)
			{
				y+=360;
			}
			else 
			if(y>360)
			{
				y-=360;
			}
			if (!open) 
			{					
				if(!cambiarSentido)
				{
					if (y<265)
					{

						transform.Rotate (-(y-360+90) * Vector3.up * Time.deltaTime*fuerzaAbrir);//el 90 es máximo de la rotación
						
						sonidoPuertaMoviendose();
					} 
					else
					if(CambiarSonidoCerrar)
					{
						sonidoPuertaCerrando();
					}
					else
					{
						openClose = false;
						audio.Stop();
						sonarPuerta=true;
						fuerzaAbrir=2.2f;
					}
				}
				else
				{
					if (y>93)
					{
						transform.Rotate (-(y-90) * Vector3.up * Time.deltaTime*fuerzaAbrir);//el 90 es máximo de la rotación
						
						sonidoPuertaMoviendose();
					} 
					else
					if(CambiarSonidoCerrar)
					{
						sonidoPuertaCerrando();
					}
					else
					{
						openClose = false;
						audio.Stop();
						sonarPuerta=true;
						fuerzaAbrir=2.2f;
					}
				}
			} 
			else 
			{
				if(!cambiarSentido)
				{
					if (y>183)
					{
						transform.Rotate (-(90+y-360+90) * Vector3.up * Time.deltaTime*fuerzaAbrir);//el 90 es máximo de la rotación
						
						sonidoPuertaMoviendose();
					} 
					else
					if(!CambiarSonidoCerrar)
					{
						sonidoPuertaCerrando();
					}
					else
					{
						openClose = false;
						audio.Stop();
						sonarPuerta=true;
						fuerzaAbrir=2.2f;
					}
				}
				else
				{
					if (y<177)
					{
						transform.Rotate (-(y-180) * Vector3.up * Time.deltaTime*fuerzaAbrir);//el 90 es máximo de la rotación
							
						sonidoPuertaMoviendose();
					} 
					else
					if(!CambiarSonidoCerrar)
					{
						sonidoPuertaCerrando();
					}
					else
					{
						openClose = false;
						audio.Stop();
						sonarPuerta=true;
						fuerzaAbrir=2.2f;
					}
				}	
			}
		}
		
		if(exit)
		{
			exit=false;
			player.GetComponent<CharacterMotor>().canControl=true;
			pausemenu.canPause=true;
		}
		
	}
	
	//Comprueba si la puerta tiene que hacer sonido al abrirse o cerrarse
	private void sonidoPuertaMoviendose()
	{
		if(!audio.isPlaying && sonarPuerta) 
		{								
			audio.pitch=Random.Range(0.8f,1.3f);
			audio.volume=Random.Range(0.02f,0.1f);
			
			audio.clip=SoundOpen;
			audio.Play();
		}
	}
	
	//Comprueba si la puerta tiene que hacer sonido al abrirse o cerrarse
	private void sonidoPuertaCerrando()
	{
		if(sonarPuerta) 
		{								
			openClose = false;
			audio.Stop();
			audio.clip=ClosingDoor;
			audio.Play();
		}	
	}
	
	//Todo lo referente a la GUI

	void OnGUI()
	{
		GUI.depth=10;
		//Picklock

		if(picklock.showBarLock)
		{
			player.GetComponent<CharacterMotor>().canControl=false;
			
			//La base
			GUI.DrawTexture(new Rect((Screen.width-picklock.barGUIBack.width)/2,Screen.height/2-89,picklock.barGUIBack.width,picklock.barGUIBack.height), picklock.barGUIBack);

			//La barra giratoria
			Matrix4x4 rotacionRaton = GUI.matrix;
			GUIUtility.RotateAroundPivot (180+picklock.rotationBar/2, new Vector2 (Screen.width/2, Screen.height/2-33));
			GUI.DrawTexture(new Rect((Screen.width-picklock.barGUIBar.width)/2,Screen.height/2-89,picklock.barGUIBar.width,picklock.barGUIBar.height), picklock.barGUIBar);
			GUI.matrix = rotacionRaton;

			//Lo que está por encima de la barra tambien es parte de la base, pero hay que dibujarla pordelante
			GUI.DrawTexture(new Rect((Screen.width-picklock.barGUIOver.width)/2,Screen.height/2-100,picklock.barGUIOver.width,picklock.barGUIOver.height), picklock.barGUIOver);
	
			//Cierra el pickloock con las teclas de abrir inventario, pausa o saltar
			if (Input.GetButtonDown ("Pause") || Input.GetButtonDown ("Inventory")||Input.GetButtonDown("Jump")) 
			{
				if (picklock.showBarLock) 
				{
					picklock.showBarLock = false;
					openClose = false;
					picklock.rotationBar=150;
					
					exit=true;
				} 
			}
		}	
	}
	
	//Todo lo referente al picklock
	void PickLock()
	{
		//Comprueba que la barra lleflecha ha llegado a su destino
		if (Input.GetButtonDown ("Picklock")) 
		{
			picklock.rotationBar += picklock.picklockSteps;
			if (picklock.rotationBar >= 360) 
			{
				picklock.showBarLock=false;
				picklock.picklock = false;
				openClose =true;
				open=!open;

				exit=true;
				
				foreach (Item item in inventory.inventory_items) {
					if (item.id == "501") {				
						picklock.showBarLock=false;
						inventory.inventory_items[inventory.inventory_items.IndexOf (item)] = inventory.emptyItem;
						
						break;
					}
				}
			}
		}
		//Para que la aguja de la barra dé vueltas y no se quede quieta
		if (picklock.rotationBar > 0 && picklock.rotationBar < 360) 
		{
			picklock.rotationBar -= picklock.rotationBar * Time.deltaTime / 4;
		}
	}
	
	//Comprueba si en la lista de objetos del inventario está el objeto que necesitas para abrir esta puerta
	//El método necesitaría ser más robusto y poder usar más de un objeto, de forma que se comprueba que todos los objetos
	//estén. Por ejemplo, una puerta con un cerrojo que se cierre con dos llaves.
	//Para puertas locked no hace falta porque sólo se libera la puerta si el objeto tiene el mismo número de puerta que el roomDoor
	//del inventario
	bool HasNeededItem(string itemId)
	{	
		foreach (Item item in inventory.inventory_items) 
		{
			if (item.id == itemId) 
			{
				return true;
			}
		}
		return false;
	}

	public void Interact(bool sonar = true, float fuerza = 2.2f)
	{
		sonarPuerta=sonar;
		fuerzaAbrir=fuerza;
		if (GetComponent < AudioSource > () == null) 
		{			
			AudioSource a = gameObject.AddComponent < AudioSource > ();
			a.minDistance=15;
            a.priority = 1;
            a.dopplerLevel=0;
            a.volume=0.3f;
            a.playOnAwake=false;
            a.loop=false;
		}
		
		audio.Stop();
		openClose = true;
		if (!picklock.picklock) 
		{
			open = !open;
		}	
	}
		
}
