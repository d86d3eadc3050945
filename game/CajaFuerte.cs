/*
 * Runs a combination-dial minigame and then swings the door open. While activate is set and the
 * safe is locked, Update takes away the player's other controls, turns the dial 9 degrees per
 * click, and checks the dial each time the turning direction reverses; OnGUI draws the dial at the
 * same angle. When every entry of combinacion has matched in order, abrir is set and the controls
 * come back. Update then turns the object and swaps its shader, which stops the sweeping band
 * effect.
 */
using UnityEngine;

public class CajaFuerte : MonoBehaviour {

	public GUISkin guiskin;
	public Texture2D fondoGUI;
	public Texture2D manillaGUI;
	private bool desbloqueado;
	public bool abrir;
	private int rotation;
	/// <summary>
	/// Entry d matches when rotation equals 36 * (10 - d): 1 needs 324, 9 needs 36. acertadas
	/// indexes the next entry to match.
	/// </summary>
	public int[] combinacion;
	private int acertadas;
	private bool derecha;
	private bool anterior;
	private int anteriorRotation;
	public AudioClip click;
	public AudioClip abrirGUI;
	public AudioClip cerrarGUI;
	public AudioClip abrirPuerta;
	public bool activate;
	private bool exit;
	public bool activarObjetoAlAbrir;
	[HideIfNotSet("activarObjetoAlAbrir")]
	public GameObject objetoActivar;
	private float axis;
	private bool oneTime = true;
	/// <summary>
	/// After a drag click this jumps to 4 and falls 10 per second back to 0.5, about 0.35 s, so one
	/// drag does not click every frame.
	/// </summary>
	private float velocidadNecesariaRodar = 0.5f;
	private float posicion;
	public float grosorEfectoMaterial = 30f;

	void Update () {

		if(activate && !desbloqueado){

			if(oneTime){
				audioGUI.Instance.playAudio(abrirGUI);
				GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().canControl = false;
				Camera.main.transform.parent.GetComponent<MouseLook>().controlCamara = 0;
				Camera.main.transform.GetComponent<MouseLook>().controlCamara = 0;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().canPause = false;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = false;
				GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().jumping.enabled = false;
				GameObject.FindGameObjectWithTag("Player").GetComponent<Agacharse>().canUse = false;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<Truenos>().sound = false;
				oneTime = false;
			}

			GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().rotar = false;
			// Saved before this frame's click, so a reversal is judged on where the dial stood
			// before turning back.
			anteriorRotation = rotation;
			anterior = derecha;

			if(Input.GetAxis("Mouse X") > velocidadNecesariaRodar && Input.GetButton("Fire1")){
				velocidadNecesariaRodar = 4;
				axis = -1;
			}else if(Input.GetAxis("Mouse X") < -velocidadNecesariaRodar && Input.GetButton("Fire1")){
				velocidadNecesariaRodar = 4;
				axis = 1;
			}else{
				axis = 0;
			}

			if(velocidadNecesariaRodar > 0.5f){
				velocidadNecesariaRodar -= Time.deltaTime * 10;
			}else if(velocidadNecesariaRodar < 0.5f){
				velocidadNecesariaRodar = 0.5f;
			}

			if(Input.GetAxis("Scroll") < 0 || Input.GetKeyDown(KeyCode.UpArrow) || axis < 0){
				rotation += 9;
				if(rotation == 360){
					rotation = 0;
				}
				if(rotation == -9){
					rotation = 351;
				}

				derecha = true;
				if(combinacion[acertadas] == 10-(rotation/36f)){
					audio.pitch = 0.8f;
				}else{
					audio.pitch = 1.5f;
				}
				audio.PlayOneShot(click);
			}else if(Input.GetAxis("Scroll") > 0 || Input.GetKeyDown(KeyCode.DownArrow) || axis > 0){
				rotation -= 9;
				if(rotation == 360){
					rotation = 0;
				}
				if(rotation == -9){
					rotation = 351;
				}
				derecha = false;
				if(combinacion[acertadas] == 10-(rotation/36f)){
					audio.pitch = 0.8f;
				}else{
					audio.pitch = 1.5f;
				}
				audio.PlayOneShot(click);
			}

			// A reversal submits the previous position: a match advances acertadas, anything else
			// restarts at the first entry. derecha starts false, so the first increasing click
			// also counts and checks position 0.
			if(anterior != derecha){
				if(combinacion[acertadas] == 10-(anteriorRotation/36f)){
					acertadas += 1;
					// desbloqueado stops this branch from running again, so acertadas is never
					// used as an index once it equals the length.
					if(acertadas == combinacion.Length){
						desbloqueado = true;
						abrir = true;
						transform.tag = "Untagged";
						exit = true;
					}
				}else{
					acertadas = 0;
				}
			}

			// Sets oneTime back to true, and the door code below uses that in this same frame to
			// play its sound once.
			if(exit){
				audioGUI.Instance.playAudio(cerrarGUI);
				GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().canPause = true;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = true;
				exit = false;
				activate = false;
				GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().canControl = true;
				GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().jumping.enabled = true;
				GameObject.FindGameObjectWithTag("Player").GetComponent<Agacharse>().canUse = true;
				Camera.main.transform.parent.GetComponent<MouseLook>().controlCamara = 1;
				Camera.main.transform.GetComponent<MouseLook>().controlCamara = 1;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().rotar = true;
				GameObject.FindGameObjectWithTag("scripts").GetComponent<Truenos>().sound = true;
				oneTime = true;
			}

			// These buttons only set exit, so the controls return on the next frame; the dial
			// resets but acertadas is kept.
			if(Input.GetButtonDown("Pause") || Input.GetButtonDown("Inventory") || Input.GetButtonDown ("Jump") || Input.GetButtonDown ("Crouch") || Input.GetButtonUp ("Crouch")){
				if(activate){
					exit = true;
					rotation = 0;
				}
			}
		}
		if(abrir){
			float anguloY = transform.localEulerAngles.y;
			if(anguloY <= 0){
				anguloY += 360;
			}else if(anguloY > 360){
				anguloY -= 360;
			}

			// A closed door at 0 is read as 360 and turns at -(y - 270) degrees per second: 90 at
			// first, 30 at 300, easing toward 270.
			if(anguloY >= 270){
				transform.Rotate(-(anguloY - 360 + 90)*Vector3.up*Time.deltaTime);
				// The Bumped Diffuse swap also ends the band effect below, which runs only with
				// the custom shader.
				if(oneTime){
					audioGUI.Instance.playAudio(abrirPuerta);
					if(activarObjetoAlAbrir){
						objetoActivar.SetActive(true);
					}
					transform.renderer.material.shader = Shader.Find("Bumped Diffuse");
					oneTime = false;
				}
			}
		}

        if (transform.renderer == null)
            return;

		if (!transform.renderer.isVisible)
			return;

		if (transform.renderer.material.shader != Shader.Find("Custom/ddUVOffsetRegion"))
			return;
		
		// posicion rises 200 per second from -grosorEfectoMaterial to 400, then wraps; with 30 a
		// cycle takes about 2.15 s.
		if (posicion > 400)
			posicion = -grosorEfectoMaterial;
		
		posicion += Time.deltaTime * 200;
		
		// As posicion goes from 0 to 120, _DisplayRegion falls from 2 to 0 here and from 0.5 to
		// -0.1 on Zippo_tapa.
		if (posicion < 120) {
			transform.renderer.material.SetFloat("_DisplayRegion", 2 - (posicion / 120) * 2);
			transform.renderer.material.SetFloat("_RectMinX", posicion);
			transform.renderer.material.SetFloat("_RectMaxX", posicion + grosorEfectoMaterial);
			foreach (Transform go2 in GetComponentsInChildren<Transform>()) {
				if(go2.name == "Zippo_tapa"){
					go2.renderer.material.SetFloat("_DisplayRegion", .5f - posicion / 200);
					go2.renderer.material.SetFloat("_RectMinX", posicion);
					go2.renderer.material.SetFloat("_RectMaxX", posicion + grosorEfectoMaterial);
					break;
				}
			}

		}

	}

	void OnGUI(){
		GUI.depth = 0;
		GUI.skin = guiskin;
		if(activate && !desbloqueado){
			GUI.Box(new Rect((Screen.width-fondoGUI.width)/2,50,fondoGUI.width,fondoGUI.height),fondoGUI);
			// Only the handle drawn after this call turns; the background box stays upright.
			GUIUtility.RotateAroundPivot(rotation, new Vector2((Screen.width/2)+2, 286));
			GUI.DrawTexture(new Rect((Screen.width-manillaGUI.width)/2+2, 223,manillaGUI.width, manillaGUI.height), manillaGUI);
		}
	}

	void OnApplicationQuit(){
		if (transform.renderer == null)
            return;

		if (transform.renderer.material.shader != Shader.Find("Custom/ddUVOffsetRegion"))
			return;

		transform.renderer.material.SetFloat("_DisplayRegion", 0f);
		transform.renderer.material.SetFloat("_RectMinX", 0f);
		transform.renderer.material.SetFloat("_RectMaxX", 0f);
	}
}
