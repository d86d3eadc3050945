/*
 * Plays footstep, jump and landing sounds for the character. While moving, each frame picks a
 * random volume and a random pitch, with a higher pitch when running. A 2-unit downward raycast
 * matches the object below, or its parent, by name against each SonidosPisadas entry to choose the
 * clip. A step sound starts only when the character is grounded, moving and the source is silent.
 */
using UnityEngine;

public class FootstepSound : MonoBehaviour {
	
	//Pons el sonido en el array segun lo quieras poner.
	AudioSource footstep_source;

	/// <summary>
	/// Set when a jump sound plays. Cleared once the landing sound has played.
	/// </summary>
	bool jumpFloorSound;
	float jumpTime;
	CharacterMotor character_motor;
	
	//Selecciona el objeto que quieras poner sonido cuando camines (Keypad, TileMap, terrain, metal, agua, hierba...) Pon si pisas sobre el o encima de el.
	public SonidosPisadas[] CantidadDeSonidos;
	
	bool objetoDetectado;
	
	public AudioClip RuidoBocaSalto;
	
	public bool sonarSalto=true;

	void Start() {
		footstep_source = gameObject.AddComponent<AudioSource>();
		footstep_source.playOnAwake = false;
		footstep_source.loop = false;
		character_motor = (CharacterMotor)GetComponent("CharacterMotor");
	}
	
	void Update() 
	{
		if ( CharMoved() ) {
			footstep_source.volume = Random.Range(0.1f, 0.3f);
			if( CharRun() ){
				footstep_source.pitch = Random.Range(1.3f, 2.0f);
				
			} else{
				footstep_source.pitch = Random.Range(0.5f, 1.5f);
			}
		}
		RaycastHit hit = new RaycastHit();
		Debug.DrawRay(transform.position, Vector3.down, Color.green);
		// If nothing is within 2 units below, the current clip is kept.
		if (Physics.Raycast(transform.position, Vector3.down, out hit,2))
		{	
			
			for (int cantidaDeSonidos=0; cantidaDeSonidos<CantidadDeSonidos.Length; cantidaDeSonidos++){
			objetoDetectado=false;
										// Scans every name in this entry. A match on the hit
										// object or on its parent stops the scan.
										for (int nombreObjeto=0;nombreObjeto<CantidadDeSonidos[cantidaDeSonidos].nombreObjeto.Length;nombreObjeto++){
									
						if(hit.transform.name==CantidadDeSonidos[cantidaDeSonidos].nombreObjeto[nombreObjeto]){
							objetoDetectado=true;
							break;
							}
						
						if( hit.transform.parent!=null && hit.transform.parent.name==CantidadDeSonidos[cantidaDeSonidos].nombreObjeto[nombreObjeto]){
							objetoDetectado=true;
							break;
							}
							
							objetoDetectado=false;
						}
						
						if(objetoDetectado==true){
								// Random.Range(0,100) gives 0 to 99. With posiblSonarSobre100 =
								// 30, the entry's own sound is chosen about 70% of the time;
								// otherwise the entry at index siFallaSonarNum is used.
								if(Random.Range(0,100)>=CantidadDeSonidos[cantidaDeSonidos].posiblSonarSobre100 ){
								if(!footstep_source.isPlaying){
								// Clips are swapped only while the source is silent, so a step
								// already playing is not cut off.
								footstep_source.clip = CantidadDeSonidos[cantidaDeSonidos].sonido;
								}
								break;
								}else{
									if(!footstep_source.isPlaying){
									footstep_source.clip =
									CantidadDeSonidos[CantidadDeSonidos[cantidaDeSonidos].siFallaSonarNum].sonido;
									}
									break;
									}
							}else{
								// An entry with no match falls back to entry 0's clip. Scanning
								// then continues, so a later match still overrides it.
								if(!footstep_source.isPlaying){
								footstep_source.clip = CantidadDeSonidos[0].sonido;
								}
								}
			}
		}
		
		
		
		if (character_motor.IsGrounded() && CharMoved() && !footstep_source.isPlaying) {
		footstep_source.Play();
		}
		
		// Jump and landing sounds are used only when sonarSalto is set and the controller is
		// taller than 1.7.
		if(sonarSalto && GetComponent<CharacterController>().height>1.7){
		//Si quieres mas sonidos de salto o aterrizaje o de esfuerzo solo copia estas nuevas lineas ^.^
     	 if ( Input.GetButtonDown ("Jump") && character_motor.IsGrounded()){
				footstep_source.volume = 0.5f;
				footstep_source.pitch = 0.8f;			
				footstep_source.Play(); 
				jumpFloorSound=true;
				jumpTime=Time.time+0.2f;
			}			
      		
			  // The 0.2 second delay stops the landing sound from firing in the same frames as the
			  // takeoff, while the character still counts as grounded.
			  if ( character_motor.IsGrounded() && jumpFloorSound && Time.time>jumpTime){
				footstep_source.volume = 1.0f;
				footstep_source.pitch = 1.2f;			
				footstep_source.Play();
				jumpFloorSound=false;
		}
		}
	}
	
	bool CharMoved() {
		if ( GetComponent<CharacterController>().velocity.magnitude > 0.01 ) return true;
		else return false;
	}
	
	bool CharRun() {
		// Uses the same 4.5 speed threshold that the player controls use for running.
		if ( GetComponent<CharacterController>().velocity.magnitude > 4.5f ) return true;
		else return false;
	}
}
