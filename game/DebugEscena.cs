/*
 * A scene checker and in-play editor driven by inspector flags. Awake prints which checks are on.
 * If any flag that needs a scan is set, it walks every active GameObject once and logs each
 * problem with the object as log context, so clicking the console line highlights it. With Editar
 * on, Update lets you aim with the main camera and press B to select an object. V moves it, C
 * rotates it and Z restores the pose it had when selected. X writes the positions of every
 * selected object to PlayerPrefs.
 */
using UnityEngine;

public class DebugEscena : MonoBehaviour 
{
	[Header("Editor")]
	public bool mostrarTriggers = false;
	
	[Header("Modificar desde el juego")]
	public bool Editar = false;
	/// <summary>
	/// Reused by the raycast every frame and read only when the ray hit something.
	/// </summary>
	private RaycastHit hit = new RaycastHit();
	/// <summary>
	/// Fixed at 100 slots, filled front to back with each distinct selected object; saving stops at
	/// the first empty slot, so entries must stay contiguous.
	/// </summary>
	private GameObject[] objetosGuardar = new GameObject[100];
	/// <summary>
	/// Stays null until the first B selection, and null disables the move, rotate and revert keys.
	/// </summary>
	private GameObject objeto;
	/// <summary>
	/// The pose is captured at selection time, so Z undoes every move and rotation made since then.
	/// </summary>
	private Vector3 objetoPosInicial;
	private Quaternion objetoRotInicial;
	/// <summary>
	/// Either 1 or -1; it multiplies the mouse-driven translation, and LeftAlt flips it.
	/// </summary>
	private int invertir = 1;

    [Header("Juego")]
    public bool Rigidbodies = false;
    public bool RigidbodyCollision = false;
    public bool faltaDeInformacion = false;
    public bool animation = false;
    public enum meshColliderD {No_activar, Todos, Sin_convex};
    public meshColliderD meshCollider = meshColliderD.No_activar;
    public bool DetectarRaws = false;
	/// <summary>
	/// Uniforme checks that the x scale is 1; No_Uniforme checks that x, y and z are equal.
	/// </summary>
	public enum prefabMalTamanoD {No_activar, Uniforme, No_Uniforme};
	public prefabMalTamanoD prefabMalTamano = prefabMalTamanoD.No_activar;
    public bool AvisarErroresTraduccion = false;
	public bool buscarFaltaMaterial = false;
	public enum SonarMusica {Ninguno, Uno, Dos, Tres, Cuatro, Cinco, Seis, Siete, Ocho, Nueve};
  	public SonarMusica sonarMusica = SonarMusica.Ninguno;
    public bool avisarFaltaImagenItem = false;
	
	void Awake()
	{

        if (Rigidbodies)
            print ("Activado Debug:'Rigidbodies'");
        if (RigidbodyCollision)
            print ("Activado Debug:'Rigidbody Collision'");
        if (faltaDeInformacion)
            print ("Activado Debug:'Falta De Informacion'");
        if (animation)
            print ("Activado Debug:'Animation'");
        if (meshCollider != DebugEscena.meshColliderD.No_activar)
            print ("Activado Debug:'Mesh Collider'");
        if (DetectarRaws){
        	print ("Detectar RAWS esta desactivado. Si lo quieres activar contacta con Marco. El sabra que hacer");
        }
		if (prefabMalTamano != DebugEscena.prefabMalTamanoD.No_activar)
        	print ("Activado Debug:'Prefab Mal Tamano'");
        if (AvisarErroresTraduccion)
        	print ("Activado Debug:'Avisar Errores Traduccion'");
        if (sonarMusica != DebugEscena.SonarMusica.Ninguno)
        	print ("Activado Debug:'Sonar Musica'");
        if (buscarFaltaMaterial)
        	print ("Activado Debug:'Buscar Falta Material'");
		if (avisarFaltaImagenItem)
			print ("Activado Debug: 'Avisar Falta Item'");

		// Only these flags need the scene scan; AvisarErroresTraduccion, sonarMusica and
		// avisarFaltaImagenItem only produce their announcement above.
		if (Rigidbodies ||
			RigidbodyCollision ||
			faltaDeInformacion ||
			animation ||
			DetectarRaws ||
			meshCollider == DebugEscena.meshColliderD.Todos ||
			meshCollider == DebugEscena.meshColliderD.Sin_convex||
			prefabMalTamano == DebugEscena.prefabMalTamanoD.Uniforme ||
			prefabMalTamano == DebugEscena.prefabMalTamanoD.No_Uniforme ||
			buscarFaltaMaterial)
		{
			GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach (GameObject obj in objects){
				if(RigidbodyCollision){
	                // The counter logs every component after the first, so an object with three
	                // RigidbodyCollision components gives two log lines.
	                Component[] listaRigidbodyCollision = obj.transform.GetComponents<RigidbodyCollision>();
	                int i = 0;
	                foreach (RigidbodyCollision rB_C in listaRigidbodyCollision){
	                    i++;
	                    if (i > 1)
	                        Debug.Log("El objeto " + obj.name + " tiene mas de un " + rB_C + ". Arreglalo antes de que Marco se entere. Clicame", obj);
	                }
	                
	                // Only these four collider types count, so an object whose only collider is
	                // another type is still reported.
	                if(obj.transform.GetComponent<RigidbodyCollision>() != null && 
	                    obj.transform.GetComponent<MeshCollider>() == null && 
	                    obj.transform.GetComponent<BoxCollider>() == null && 
	                    obj.transform.GetComponent<CapsuleCollider>() == null && 
	                    obj.transform.GetComponent<SphereCollider>() == null)
	                        Debug.Log("El objeto " + obj.name + " tiene RigidbodyCollision, pero no tiene collider. Quitaselo o añade collider. Clicame", obj);
	            }
	            if(Rigidbodies)
	            {    
	                Component[] listaRigidbody = obj.transform.GetComponents<Rigidbody>();
	                int i = 0;
	                foreach (Rigidbody rB in listaRigidbody){
	                    i++;
	                    if (i > 1)
	                        Debug.Log("El objeto " + obj.name + " tiene mas de un " + rB + ". Arreglalo antes de que Marco se entere. Clicame", obj);
	                }
	            }
	            // This flags an Animation component that has no default clip.
	            if(animation && obj.transform.GetComponent<Animation>() != null && obj.transform.GetComponent<Animation>().clip == null)
	                Debug.Log("El objeto " + obj.name + " tiene el modulo animation. Quitaselo o te mato. Clicame", obj);

				// Objects whose name contains "Cajon" are exempt in both mesh collider modes.
				if (meshCollider == DebugEscena.meshColliderD.Todos &&
				    !obj.name.Contains("Cajon")&&
				    obj.transform.GetComponent<MeshCollider>() != null)
	                Debug.Log("El objeto " + obj.name + " tiene mesh collider. Quizas seria buena idea que se lo quitases. Clicame", obj);
	            if (meshCollider == DebugEscena.meshColliderD.Sin_convex &&
	                !obj.name.Contains("Cajon") && 
	                obj.transform.GetComponent<MeshCollider>() != null && 
	                !obj.transform.GetComponent<MeshCollider>().convex)
	                Debug.Log("El objeto " + obj.name + " tiene mesh collider sin convex. ¿estas loco?. Clicame", obj);

	            // Only objects with a Rigidbody are checked. Uniforme compares just x with 1, so a
	            // scale of (1,2,3) passes.
	            if (obj.transform.GetComponent<Rigidbody>() != null && prefabMalTamano == DebugEscena.prefabMalTamanoD.Uniforme){
					if( obj.transform.localScale.x != 1){
						Debug.Log("El objeto " + obj.name + " no tiene una escala 1,1,1", obj);	
					}
				}
				else if(obj.transform.GetComponent<Rigidbody>() != null && prefabMalTamano == DebugEscena.prefabMalTamanoD.No_Uniforme){
					// Any differing pair logs: (2,2,3) is reported, while (2,2,2) passes.
					if( obj.transform.localScale.x != obj.transform.localScale.y || obj.transform.localScale.y != obj.transform.localScale.z || obj.transform.localScale.z != obj.transform.localScale.x){
						Debug.Log("El objeto " + obj.name + " no tiene una escala 1,1,1 y no es uniforme. Arreglame cuanto antes!!", obj);
					}
				}

				// Reading material gives a per-renderer instance, which is why the name carries
				// the "(Instance)" suffix.
				if (buscarFaltaMaterial &&
				    obj.transform.renderer != null &&
				    obj.transform.renderer.enabled &&
				    obj.transform.renderer.material.name == "Default-Diffuse (Instance)")
				{
					Debug.Log("El objeto " + obj.name + " no tiene material!", obj);
				}
	            
	        }
	    }
	}

	[ExecuteInEditMode]
	void Update ( )
	{
		if (!Editar)
			return;
		// The ray starts 0.6 units ahead of the camera, so nearer hits are ignored, and it reaches
		// at most 30 units.
		bool haHitado = Physics.Raycast( Camera.main.transform.position + Camera.main.transform.forward * 0.6f, Camera.main.transform.forward, out hit, 30.0f);
		// This marks the far end of the 30-unit range with a one-unit white line.
		Debug.DrawRay( Camera.main.transform.position + Camera.main.transform.forward * 30.0f, Camera.main.transform.forward, Color.white);
		if (haHitado && Input.GetKeyDown(KeyCode.B)){
			// A hit child with no MeshRenderer selects its parent instead, so an invisible
			// collider picks the visible object.
			if (hit.transform.GetComponent<MeshRenderer>() == null && hit.transform.parent != null){
				objeto = hit.transform.parent.gameObject;
			}
			else{
				objeto = hit.transform.gameObject;
			}
			
			objetoPosInicial = objeto.transform.position;
			objetoRotInicial = objeto.transform.rotation;
			
			// If the object is already stored, the loop stops; otherwise it takes the first empty
			// slot. When all 100 slots are full, the object is still selected but won't be saved.
			int i = 0;
			foreach (GameObject ob in objetosGuardar){
				if (ob == objeto)
					break;
				if (ob == null)
				{
					objetosGuardar[i] = objeto;
					break;
				}
				i++;
			}
			Debug.Log ("Seleccionado objeto: " + objeto.transform.name, objeto);
			
		}
		if (objeto != null)
		{	
			if (Input.GetKeyDown(KeyCode.LeftAlt))
				invertir *= -1;
			// While V is held, the MouseLook on the camera and on its parent are both disabled, so
			// the mouse drives the object. Translate works in local space: mouse Y moves along
			// local forward and mouse X along local right, both divided by 10, and the ChangeItem
			// axis halved moves it up. Releasing the key turns both MouseLook components back on.
			if (Input.GetKey(KeyCode.V)){
				Camera.main.GetComponent<MouseLook>().enabled = false;
				Camera.main.transform.parent.GetComponent<MouseLook>().enabled = false;
				Debug.Log ("<color=purple>Desplazando objeto: </color>" + objeto.transform.name + " " + objeto.transform.position, objeto);
				objeto.transform.Translate(Vector3.forward * Input.GetAxis("Mouse Y")/10*invertir);
				objeto.transform.Translate(Vector3.right * Input.GetAxis("Mouse X")/10*invertir);
				objeto.transform.Translate(Vector3.up * Input.GetAxis("ChangeItem")/2);
			}
			else if(Input.GetKeyUp(KeyCode.V))
			{
				Camera.main.GetComponent<MouseLook>().enabled = true;
				Camera.main.transform.parent.GetComponent<MouseLook>().enabled = true;
			}
			if (Input.GetKey(KeyCode.C)){
				Camera.main.GetComponent<MouseLook>().enabled = false;
				Camera.main.transform.parent.GetComponent<MouseLook>().enabled = false;
				Debug.Log ("<color=purple>Rotando objeto: </color>" + objeto.transform.name + " " + objeto.transform.rotation.eulerAngles, objeto);
				// Mouse X turns the object around local y, and the ChangeItem axis times 30 rolls
				// it around local z.
				objeto.transform.Rotate(0, -Input.GetAxis("Mouse X"), 0);
				objeto.transform.Rotate(0, 0, Input.GetAxis("ChangeItem")*30);
			}
			else if(Input.GetKeyUp(KeyCode.C))
			{
				Camera.main.GetComponent<MouseLook>().enabled = true;
				Camera.main.transform.parent.GetComponent<MouseLook>().enabled = true;
			}
		}
		// Only positions are saved, one float per axis, under the object's name and instance ID.
		// For example, "Mesa" with ID 1234 gives the key "Mesa 1234.x".
		if(Input.GetKeyDown(KeyCode.X)){
			foreach (GameObject ob in objetosGuardar){
				if (ob == null)
					break;
				PlayerPrefs.SetFloat(ob.name + " " + ob.GetInstanceID() + ".x", ob.transform.position.x);
				PlayerPrefs.SetFloat(ob.name + " " + ob.GetInstanceID() + ".y", ob.transform.position.y);
				PlayerPrefs.SetFloat(ob.name + " " + ob.GetInstanceID() + ".z", ob.transform.position.z);
			}
			Debug.Log("<color=teal>Cambios guardados</color>");
		}
		// The saved slots are untouched; this resets only the current object's live pose.
		if (objeto != null && Input.GetKeyDown(KeyCode.Z)){
			
			objeto.transform.position = objetoPosInicial;
			objeto.transform.rotation = objetoRotInicial;
		}
	}
}
