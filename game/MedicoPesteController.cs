using UnityEngine;

/// <summary>
/// Controlador para el NPC hombre de la peste, donde maneja 4 estados distintos:
///  * Chase: cuando el NPC "ve" al jugador, entonces lo persigue
///  * Stunned: luego de ser golpeado, este se detiene durante un tiempo
///  * Patrol: recorre puntos de nodo hasta que se topa con el tercer estado
///  * InspectSound: luego de detectar un sonido debido a la acción del player, este va a la posición del
///  sonido y se queda rondando durante un tiempo, luego vuelve a su ruta de patrulla.
/// El NPC tiene que estar con el tag "Enemigo" y el Player con el tag "Player"
/// </summary>
public class MedicoPesteController : MonoBehaviour {

	public Transform[] waypoints;					// Área del mapa donde el monstruo se mueve
	public bool playerInSight;						// Indica si el player está o no el rango de vista
	public Transform fleeDestination;				// Destino de huida del enemigo	
	public float patrolSpeed = 2f;                  // Velocidad en la patrulla
	public float patrolWaitTime = 1f;               // Tiempo que demora en quedarse quieto en un waypoint
	public bool loopPatrol = true;					// Indica si la patrulla se repite al terminar los puntos o se devuelve hasta el primer punto
	public float fieldOfViewAngle = 110f;           // Abertura del cono de visión del NPC.
    public float chaseSpeed = 3f;                   // Velocidad cuando lo persigue en estado de ataque
    public float chaseWaitTime = 5f;                // Tiempo que demora después de extraviar al jugador
    private string currentState = "idle";			// Estado actual del enemigo
	private Vector3 resetPosition = new Vector3(1000f, 1000f, 1000f);    // Vector de posición invalida, sirve para indicar que no tenemos a alguien donde ir
	private Vector3 soundPosition = new Vector3(1000f, 1000f, 1000f);    // Vector de posición inválida, para indicar que no tenemos un sonido que investigar
	public float stunTime = 5f;          // Tiempo que dura el NPC aturdido
    public float fleeSpeed = 5f;		 // velocidad con la que huye de la batalla


    NavMeshAgent nav;
    private IAnimationManager animationManager;		// Interfaz para realizar las animaciones del enemigo
    float patrolTimer;							    // Timer de patrullaje
    int currentWaypoint;							// Índice del punto de waypoint actual
	Player playerComponent;
    GameObject player;							    // Referencia al GameObject jugador
    GameObject playerSphere;                        // Referencia a la esfera del jugador incluida dentro del mismo GameObject
	SphereCollider col;								// Cono de vision del enemigo
	float chaseTimer;							    // Timer de persecucion
	Vector3 personalLastSighting;				// Última vez que el enemigo vio al jugador
	Vector3 lastPlayerSighting;					// Última vez que el jugador fue visto por cualquier enemigo
	bool inspectingSound;						// Indica si el jugador ha hecho un ruido y el NPC va a investigar
	bool stunned;								// Indica si el enemigo está aturdido
	float stunTimer;							// Temporizador de cuando el enemigo está estupefacto
	bool fleeing;


    private void Awake ()
	{
        nav = GetComponent<NavMeshAgent>();
        animationManager = (IAnimationManager)GetComponent(typeof(IAnimationManager));
        player = GameObject.FindGameObjectWithTag ("Player");
        playerSphere = GameObject.FindGameObjectWithTag("PlayerMedicoSphere");
        col = GetComponent<SphereCollider> ();
		personalLastSighting = new Vector3 (1000f, 1000f, 1000f);
		lastPlayerSighting = new Vector3(1000f, 1000f, 1000f);
		playerComponent = player.GetComponentInChildren<Player> ();
	}


    private void Update ()
	{


		if (fleeing) {

			nav.speed = fleeSpeed;
			currentState = "run";
			nav.destination = fleeDestination.position;
			transform.LookAt(fleeDestination.position);
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0); //Se usa para mantener la rotación sólo sobre el eje Y
			
			if (nav.remainingDistance < nav.stoppingDistance) {
				currentState = "idle";
                try
                {
                    Messenger.Broadcast("fleeComplete");		// Al llegar a destino se envía el mensaje de evento
                }
                catch (Messenger.BroadcastException e)
                {
                    Debug.Log(e.Message);
                }
                gameObject.SetActive (false);
			}
		
		}
		else
		{
			if(stunned)
	        {
				StopAndMakeStunAnimation();
	        }
	        else
	        {
	            if(personalLastSighting != resetPosition && playerComponent.getVida () > 0)
	            {
	                Chase();
	                LookAtPlayer();
	            }
	            else
	            {
	                if(inspectingSound)
	                {
	                    InspectSound();
	                }
	                else
	                {
	                    Patrol();
	                }
	            }
	        }
		}
        animationManager.PlayAnimationFromState(currentState);
    }



	public void MakeFlee()
	{
		fleeing = true;
		nav.Resume ();
	}



    //Figura 10.23
    void Chase ()
	{
        inspectingSound = false;
        nav.stoppingDistance = 1.8f;
        Vector3 sightingDeltaPos = personalLastSighting - transform.position;	// Vector de dirección desde el NPC al sonido


        // Recalcula la posición del jugador si este ya havanzado 2 metros durante la persecución,
        // esto para evitar que el NPC se pegue mucho a la cara del jugador por un error mínimo de ubicación,
        // o al extravio por pérdida de rastreo en la oclusión
        if (sightingDeltaPos.sqrMagnitude > 4f)
            nav.destination = personalLastSighting ;



        nav.speed = chaseSpeed;                                                 // Aumenta su velocidad mientras lo persigue

        //Si llega a la ultima posición conocida del player
        if (nav.remainingDistance < nav.stoppingDistance)
		{
			// Se calcula la distancia entre el enemigo y el jugador, para saber si este ha logrado atraparlo
			float distance = Vector3.Distance(transform.position, player.transform.position);

            // Banderola para refrendar la idea de que el enemigo está atrapando al jugador
			var kindOfWin = distance < nav.stoppingDistance;

            // Si logra alcanzarlo, crea una animación de ataque
            if (kindOfWin)
            {
                currentState = "strike";
                nav.destination = transform.position;   // Posición del enemigo, esto para quedarse estático y continuar el ataque
            }
            else
            {
				// No logró alcanzarlo
                currentState = "idle";
            }

            //El enemigo permanecerá durante 5 segundos en el último lugar donde vió al jugador///
            //para corroborarlo, luego se regresa a su posición de patrullaje 						///
            chaseTimer += Time.deltaTime;
            //Si después de 5 segundos el player no aparece
            if(chaseTimer >= chaseWaitTime)
            {
                //etonces el enemigo sale de la persecución  y se desentiende de aquel player
                lastPlayerSighting = resetPosition;
                personalLastSighting = resetPosition;
                chaseTimer = 0f;
            }
        }
	    //Mientras el jugador todavía pueda ser visto
	    else
	    {
            currentState = "run";
            chaseTimer = 0f;
        }
    }



	//Figura 10.24
	void InspectSound ()
	{
        nav.stoppingDistance = 1f;
        nav.speed = chaseSpeed;

        if (nav.remainingDistance < nav.stoppingDistance)
		{
            currentState = "idle";
            patrolTimer += Time.deltaTime;
			if (patrolTimer >= patrolWaitTime)
			{
				inspectingSound = false;
				patrolTimer = 0f;
			}
		}
		else
		{
            currentState = "run";
            patrolTimer = 0f;
		}

        nav.destination = soundPosition;
        transform.LookAt(soundPosition);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);     // Se usa para mantener la rotación sólo sobre el eje Y
        
    }



	//Figura 10.25
	void Patrol ()
	{
		// Si a este enemigo no se le ha dado ningún área de waypoints, entonces retorna
		if(waypoints.Length == 0)
			return;
		
		nav.stoppingDistance = 1f;
			
		// Si el NPC llegó a su destino ...
		if(nav.remainingDistance < nav.stoppingDistance)
		{
            // Se mantiene en idle y empieza a irse
            currentState = "idle";

            // Espera un tiempo prudencial antes de partir de nuevo
            patrolTimer += Time.deltaTime;
			
			// Si está en modo de llegar a destino y darse la vuelta, y ya llegó al final,
			// entonces definitivamente debe devolverse
			bool isMuerte = currentWaypoint == waypoints.Length-1; 		
				
			// Si superó el tiempo de espera, se dispone a o devolverse 
			// o a ir hasta el siguiente punto de waypoint
			if (patrolTimer >= patrolWaitTime)
			{
				// Si está en loop, debe girar alrededor del área marcada con waypoints
				if (loopPatrol && isMuerte)
				{
					currentWaypoint = 0;
				}
				
				// Si no, entonces debe ir girando secuencialmente
				if(isMuerte == false)
				{
					currentWaypoint++;
				}				
				
				// Reinicia el timer de patrullaje
				patrolTimer = 0f;
			}
		}
		else
		{
            // Si había estado quieto, entonces pasa a caminar
            currentState = "walk"; 																					
            patrolTimer = 0f;
		}
		
		// Ruta de patrullaje
		nav.destination = waypoints[currentWaypoint].position;
    }



    // Función para que el enemigo mire en dirección al player
    void LookAtPlayer()
	{
        transform.LookAt(player.transform.position);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);         // Se usa para mantener la rotación sólo sobre el eje Y
    }




    // Detecta la presencia del player en el SphereCollider
    private void OnTriggerStay (Collider other)
	{
		if (other.gameObject == playerSphere)
		{
            // Se asume de inicio que el player no está alcanzable visualmente
			playerInSight = false;

            // Información del punto 10.15 en la referencia [1]
            // Si el player está detro de la sphereCollider, entonces tiene sentido averiguar si el player está
            // ocluído por un objeto que el NPC tenga al frente
                                                
            Vector3 direction = other.transform.position - transform.position;     // Calcula la distancia en el espacio desde el NPC al jugador
			float angle = Vector3.Angle(direction, transform.forward);             // Calcula el ángulo entre dos vectores: el vector de distancia desde el NPC al player y el vector de 
                                                                                   // dirección de la vista del NPC

            // Si ese ángulo está dentro del cono de vista del NPC, entonces tiene sentido considerar que este pueda verlo
            if(angle < fieldOfViewAngle * 0.5f)
			{
                RaycastHit hit;             // Objeto de disparo de rayo, para revisar si impacta o no en el player durante sus waypoints

                // Se empieza aggenerar el rayo desde la base del NPC, para verificar si este alcanza o no al player,
                // teniendo como máximo el raio de la sphereCollider
				// Finalmente, si el ojo del NPC alcanza a ver directamente al player ...
				if(Physics.Raycast(transform.position + transform.up, direction.normalized, out hit, col.radius) && hit.collider.gameObject == playerSphere)
				{
                		playerInSight = true;                                   // marca al player como alcanzado por el enemigo,
                                                                                    // que le habilita a perseguirlo

                    personalLastSighting = player.transform.position;       // y finalmente se marca esta posición como su última ubicación
				}
			}
				
		}
	}




	void Stunned ()
	{	
		if (stunned == false)                           // Si no estaba aturdido, entonces lo marca como aturdido
				stunned = true;
	}	



	void SoundDetected (Vector3 where)
	{
        // Marca el NPC como inspector de un sonido, y su nuevo destino será el lugar del sonido
        inspectingSound = true;
        soundPosition = where;
	}



	void Walk ()
	{
        nav.speed = patrolSpeed;
    }



	void StopWalking ()
	{
        nav.speed = 0;
    }




    private void StopAndMakeStunAnimation()
    {
		// Si el enemigo está aturdido, entonces súbitamente
		// se detiene en el lugar donde está, para while pasa el tiempo del aturdimiento
		currentState = "stunned";
		nav.Stop ();
		// El tiempo del aturdimiento
		stunTimer += Time.deltaTime;
		// Si se cumple este tiempo, sale del aturdimiento.
		if (stunTimer >= stunTime) {
			stunned = false;
			stunTimer = 0f;
			nav.Resume ();
		}
	}
}
