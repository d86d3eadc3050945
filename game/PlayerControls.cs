using UnityEngine;

public class PlayerControls : MonoBehaviour {
	
	private Player jugador;
	
	//Sirve saber si el player tiene un objeto en el inventario
	Inventory inventory;
	
    private int batPila;
	
	public Animation anim;
	
	public enum WalkingState : int {
		Idle,
		Walking,
		Running
	}
	
	private CharacterMotor charMotor;
	private CharacterController charController;
	
	public float walkSpeed;
	public float runSpeed;
	
	private float realWalkSpeed= 4f;
	private float realRunSpeed= 6f;
	
	public float multiplicarVelocidad = 1;
	
	public float multiplicarVelocidadArrastrarObjeto =1;
	
	private float velocityMagnitude;
	private WalkingState walkingState;

	private Light luz_linterna;
	private int intensidad;
	
	public GameObject zippo;
	public GameObject linterna; 
	
	public enum Current {
		zippo,
		linterna,
		nada
	}
    [Tooltip("Sirve para cuando falla la linterna por interferencias y no por la pila")]
     [Range(0f, 1f)]
                    public float intensidadLinterna = 1;
	
	public Current current;
	
	Current lastCurrent;
	
	//Tiempo cuando cambiara de estado zippo->linterna o viceversa
	float tiempoCambiarEstado=Mathf.Infinity;
	
	//para cuando se cambia de estado en vez de cambiar de modo que aqui consideramos a "cambiar" a que use mas energia por tengo que recargar los materiales
	//tambien cuando se hace la animacion de "cambiar"
	[HideInInspector]
	public bool puedeCambiar = true;

	//para cuando se cambia de estado en vez de cambiar de modo que aqui consideramos a "cambiar" a que use mas energia por tengo que recargar los materiales
	bool puedeApagar = true;
	
	//hacer las animaciones pertinentes con la mano del jugador para cambiar de objeto(zippo->linterna o viceversa)	
	bool cambiando = true;
	
	bool zippoEncendido;
	GameObject luzZippo;
	
	float delayObjetoManoCambiarEstado;
	
	Animation zippoAnim;
	GameObject zippoGameObject;
	
	public GameObject brazoRender;
	public GameObject brazoRender2;
	
	public GameObject brazoCamisa;
	public GameObject brazoCamisa2;
	
	public AudioClip zippoEncender;
	public AudioClip zippoApagar;
	public AudioClip linternaEncender;
	public AudioClip linternaApagar;
	
	void Awake(){
		charMotor = transform.GetComponent<CharacterMotor>();
		charController= transform.GetComponent<CharacterController>();
		jugador = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Player>();
		luz_linterna = GameObject.FindGameObjectWithTag("luz_linterna").GetComponent<Light>();
		luzZippo=GameObject.Find("particle_zippo");
		zippoGameObject =GameObject.FindGameObjectWithTag("zippo");
		zippoAnim = zippoGameObject.GetComponent<Animation>();
		inventory = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>();
		lastCurrent =current;
		anim["Encender-Apagar_Linterna"].speed =2.5f;
		
		anim["Guardar_Linterna"].speed =1.5f;
		anim["Guardar_Zippo"].speed =0.5f;
		//No cambia el jugador nada mas empezar
		UpdateCurrentOnHandType();
		
	}
	
	
	
	float fieldOfView;
	
	
	public bool FOWCambiar=true;
	
	
	void Update() {
		
		velocityMagnitude = charController.velocity.magnitude;
		if(FOWCambiar){
		//aumentar campo de visión FOW (zoom OUT) cuando se empieza a correr
		if (velocityMagnitude>4.5f && charController.isGrounded){
			
			fieldOfView+=Time.deltaTime*25;
				
		}else{
			if(fieldOfView>0){
				fieldOfView-=Time.deltaTime*40;
			}
		}
		
		fieldOfView=Mathf.Clamp(fieldOfView,0,10);
		Camera.main.fieldOfView=50+Mathf.Clamp(fieldOfView,0,10);
		}
		
		
				realWalkSpeed=walkSpeed*multiplicarVelocidadArrastrarObjeto;
		realRunSpeed=runSpeed*multiplicarVelocidad*multiplicarVelocidadArrastrarObjeto;
		
		
		
		//Si el jugador a pulsado el botón y tiene la posibilidad de un Inventory (no estar en los craft o mirar algun objeto).
		if(Input.GetButtonDown("Lantern") && puedeApagar
					&& GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().canUse
		){
			
			//Si se estan usando los utensillos (linterna o zippo) Y puede usarlo
			if(current == Current.linterna && Time.time > delayObjetoManoCambiarEstado){
				anim.CrossFade("Encender-Apagar_Linterna");
				if(luz_linterna.enabled){
					audio.PlayOneShot(linternaApagar);
				}else{
					audio.PlayOneShot(linternaEncender);
				}
				delayObjetoManoCambiarEstado = Time.time + 1;
			}else
			if(current == Current.zippo && Time.time > delayObjetoManoCambiarEstado){
                apagarEncenderZippo(zippoEncendido);
				delayObjetoManoCambiarEstado = Time.time + 1;
			}
			
			//no puede cambiar
			puedeCambiar = false;
			
			tiempoCambiarEstado = Time.time + 0.5f;
		}
		
		
		if (Time.timeScale>0 && anim["Guardar_Zippo"].enabled==false && anim["Guardar_Linterna"].enabled==false){
		AnimationController();
		SpeedController();
		
		}
		
		//SI CLASE DE OBJETO EN LA MANO IGUAL A LINTERNA , ESTA ENCENDIDA LA LUZ (ESTA ES UNA ZONA DONDE SE ENCIENDE LA LUZ INTERIOR EN UNITY/ESCENA ACTUAL)
		if (current == Current.linterna && luz_linterna.enabled)
		{	
			intensidadLinterna=Mathf.Clamp(intensidadLinterna,0f,1f);
			jugador.linternaEquipada = true;
			batPila = jugador.batPila;
			//pqsea gradual, dividmos por 600
			if(batPila == 1){
				luz_linterna.intensity = jugador.tiempoPila/600f * intensidadLinterna;
			}else if(batPila == 0){	//Sino tiene pila, no tiene linterna
				luz_linterna.intensity = 0;
			}else{
				luz_linterna.intensity = 0.5f * intensidadLinterna;
			}
			
			
		} else {
			jugador.linternaEquipada = false;
		}
		
		//PQ ES EL PRIMERO, ENTONCES HAY QUE EQUIPAR UNO DE LOS CLASE DE OBJETO DEPENDIENDO DE LO QUE TENGA EN EL INVENTARIO
		if(lastCurrent==Current.nada && current==Current.linterna){
			//Miramos que Item tiene, y lo eliminamos si es 2 (linterna)
			foreach(Item obj in inventory.inventory_items){
				//Si el id del Item es 2(linterna), no se puede dropear
				if( int.Parse(obj.id) == 2){
					inventory.items_to_remove.Add(obj);
					inventory.RemoveItem();
					break;
				}
			}	
			tiempoCambiarEstado=Time.time;
			puedeCambiar=false;
			cambiando = false;
		}
		
		//lo mismo que arriba pero con el zippo
		if(lastCurrent==Current.nada && current==Current.zippo) {
			
			//Miramos que Item tiene, y lo eliminamos si es 1 (zippo)
			foreach(Item obj in inventory.inventory_items){
				//Si el id del Item es 1(zippo), no se puede dropear
				if( int.Parse(obj.id) == 1){
					inventory.items_to_remove.Add(obj);
					inventory.RemoveItem();
					break;
				}
			}
			tiempoCambiarEstado=Time.time;
			puedeCambiar=false;
			cambiando = false;
		}
		
		
		//Y CAMBIAS DE ZIPPO A LINTERNA...EN EL REAL TE QUEDAS COMO ESTAS PERO EN NUESTRO TEXTO LO TIENES QUE DEJAR
		if(lastCurrent==Current.zippo && current==Current.linterna) {
			tiempoCambiarEstado=Time.time + 0.4f;
			anim.CrossFade("Guardar_Zippo");
			puedeCambiar=false;
			puedeApagar=false;
			cambiando=false;
            if(zippoEncendido){
                apagarEncenderZippo(true, false,false);
            }
        }	
		
		//Al reves
		if(lastCurrent==Current.linterna && current==Current.zippo) {
			tiempoCambiarEstado=Time.time + 0.4f;
			anim.CrossFade("Guardar_Linterna");
			puedeCambiar=false;
			puedeApagar=false;
			cambiando =false;
		}
		
		//PQ NO TIENES NADA O SE EXPLICA
		if(current==Current.nada){
			linterna.SetActive(false);
			zippo.SetActive(false);
			brazoRender.GetComponent<SkinnedMeshRenderer>().enabled=false;
			brazoRender2.GetComponent<SkinnedMeshRenderer>().enabled=false;
			
			brazoCamisa.GetComponent<Renderer>().enabled=false;
			brazoCamisa2.GetComponent<Renderer>().enabled=false;
		}
		
		
		
		//aqui es donde se le hace a la mano cuando saca el zippo o la linterna la puta animación cabronazo.
		if( !cambiando && current == Current.linterna && Time.time > tiempoCambiarEstado) {
			anim.Play("Sacar_Linterna");
			anim.Stop("Guardar_Zippo");
			//Ahora el objeto es un zippo
			//Reemplazamos la lista de items en el inventario por este inventario (intercambiamos uno por otro)
			Item objetoZippo = GameObject.FindGameObjectWithTag("zippo pickable").GetComponent<Item>();
			for(int i=0; i < inventory.inventory_items.Count; i++){
				if(inventory.inventory_items[i] == GameObject.FindGameObjectWithTag("linterna pickable").GetComponent<Item>()){
					inventory.inventory_items[i] = objetoZippo;
				}
			}
			
			// Cambia, cambiar animaciones zipo->linterna ó linterna->zippo
			UpdateCurrentOnHandType();
			
			// arranque retardado del cambio zippo->linterna o viceversa
			tiempoCambiarEstado=Time.time + 0.8f;
			cambiando=true; 
		} else if( !cambiando && current == Current.zippo && Time.time > tiempoCambiarEstado) {
			anim.Play("Sacar_Zippo");
			anim.Stop("Guardar_Linterna");
			//Ahora el objeto es una linterna
			//Reemplazamos la lista de items en el inventario por este inventario (intercambiamos uno por otro)
			Item objetoLinterna = GameObject.FindGameObjectWithTag("linterna pickable").GetComponent<Item>();
			for(int i=0; i < inventory.inventory_items.Count; i++){
				if(inventory.inventory_items[i] == GameObject.FindGameObjectWithTag("zippo pickable").GetComponent<Item>()){
					inventory.inventory_items[i] = objetoLinterna;
				}
			}						
			luz_linterna.enabled=false;
			
			// Cambia, cambiar animaciones zipo->linterna ó linterna->zippo
			UpdateCurrentOnHandType();

			// arranque retardado del cambio zippo->linterna o viceversa
			tiempoCambiarEstado=Time.time + 0.6f;
			cambiando=true; 
		} else if( Time.time > tiempoCambiarEstado) {
			puedeCambiar = true;
			puedeApagar = true;
			tiempoCambiarEstado=Mathf.Infinity;
		}
	
		lastCurrent=current;
	}
	
    void apagarEncenderZippo(bool boleana,bool animarMano = true, bool sonarRuido = true){
        zippoEncendido=!boleana;
        luzZippo.GetComponent<fuegoZippo>().luzEncendida =boleana;
        luzZippo.GetComponent<fuegoZippo>().luzApagar=boleana;
        luzZippo.GetComponent<fuegoZippo>().luzCambio=true;
        luzZippo.GetComponent<fuegoZippo>().timeLuz =Time.time;
        
        if(boleana){
            zippoAnim.CrossFade("Apagar_Zippo");
            if(sonarRuido){
                audio.PlayOneShot(zippoApagar);
            }
            if(animarMano){
                anim.CrossFade("Apagar_Zippo");
            }

        }else{
            zippoAnim.CrossFade("Encender_Zippo");
            if(sonarRuido){
                audio.PlayOneShot(zippoEncender);
            }
            if(animarMano){
                anim.CrossFade("Encender_Zippo");
            }
            
            
        }
    }

	public void SpeedController ()
    {
		if( ( Input.GetAxis("Vertical") != 0f || Input.GetAxis("Horizontal") != 0f ) )
        {
			if( velocityMagnitude > 0.0f ) {
				if( Input.GetButton ("Run") && GetComponent<CharacterController>().height>1.65f) {

					walkingState = WalkingState.Running;
					setCharacterMotorSpeed( realRunSpeed );
					//si corres la respiración se añade al cansancio. con la variable que esta en la camara y este script BreathingScript
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Breathing>().cansancio+=Time.deltaTime*15;
					
				} else {
					walkingState = WalkingState.Walking;
					setCharacterMotorSpeed( realWalkSpeed );
				}
			} else {
				walkingState = WalkingState.Idle;
			}
		} else {
			walkingState = WalkingState.Idle;
		}
	}

	
	public void AnimationController ()
    {
		if( walkingState == WalkingState.Running && velocityMagnitude > 4.5f )
        {	
			string animName = "Run_Linterna2";
			if(current == Current.zippo){
				animName = "Run_Zippo";
			}
			//también afecta la velocidad de tu carrera hacia la animación de correr
			anim[animName].speed = velocityMagnitude/3.5f;
			anim.Blend(animName, 0.5f, 0.2f);
		}else{
			string animName = "Idle_Linterna";
			if(current == Current.zippo){
				animName = "Idle_Zippo";
			}
			if(anim["Run_Zippo"].time < anim["Run_Zippo"].length-0.5f 
				|| anim["Run_Linterna2"].time < anim["Run_Linterna2"].length-0.5f){
					anim.Blend(animName, 0.5f, 0.5f);
				}
		}
	}


	private void setCharacterMotorSpeed( float movementSpeed )
    {
		if ( movementSpeed <= 0f ) {
			return;
		}
	
		charMotor.movement.maxForwardSpeed = movementSpeed;
		charMotor.movement.maxSidewaysSpeed = movementSpeed;
		charMotor.movement.maxBackwardsSpeed = movementSpeed / 2;
	}

	
	private void UpdateCurrentOnHandType ()
    {
		//Miramos que objeto que esta en la mano
		if(current == Current.zippo){	//Apagamos la linterna y encendemos zippo
			linterna.SetActive(false);
			zippo.SetActive(true);
			brazoRender.GetComponent<SkinnedMeshRenderer>().enabled=true;
			brazoRender2.GetComponent<SkinnedMeshRenderer>().enabled=true;
			
			brazoCamisa.GetComponent<Renderer>().enabled=true;
			brazoCamisa2.GetComponent<Renderer>().enabled=true;
		} else if (current == Current.linterna){
			linterna.SetActive(true);
			zippo.SetActive(false);
			brazoRender.GetComponent<SkinnedMeshRenderer>().enabled=true;
			brazoRender2.GetComponent<SkinnedMeshRenderer>().enabled=true;
			
			brazoCamisa.GetComponent<Renderer>().enabled=true;
			brazoCamisa2.GetComponent<Renderer>().enabled=true;
			
		} else {
		
			brazoRender.GetComponent<SkinnedMeshRenderer>().enabled=false;
			brazoRender2.GetComponent<SkinnedMeshRenderer>().enabled=false;
			
			brazoCamisa.GetComponent<Renderer>().enabled=false;
			brazoCamisa2.GetComponent<Renderer>().enabled=false;
			
			linterna.SetActive(false);
			zippo.SetActive(false);
		}
	}
}
