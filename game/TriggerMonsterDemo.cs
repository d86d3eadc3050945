/*
 * Runs an ending sequence when the player enters. It turns off player control and a named
 * collider, plays the player's animation, and flickers the flashlight until it dies. It then turns
 * off another light, plays a sound at 7.5 s and loads the scene at build index 4 at 10 s.
 */
using UnityEngine;
using System.Collections;

public class TriggerMonsterDemo : Triggers {
	
	private GameObject player;

	private Vector3 directionVector;
	
	private float directionLength;
	
	private int cameraX;

	private int cameraZ;
	
	private bool cameraCinematic;
	
	private bool lanternLight;
	
	private float timeLantern;
	
	public AudioClip finishDemo_sound;
	
	private AudioSource finishDemo_source;
	
	// Use this for initialization
	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
		finishDemo_source = gameObject.AddComponent<AudioSource>();
		finishDemo_source.clip = finishDemo_sound;
		finishDemo_source.playOnAwake = false;
	}
	
	void OnTriggerEnter( Collider other ) {
		// cameraCinematic makes the sequence start only once.
		if( other.tag == "Player" && !cameraCinematic ) {
			player.GetComponent<CharacterMotor>().canControl = false;
			GameObject.Find ("Collider").collider.enabled = false;
			GameObject.FindGameObjectWithTag("Player").animation.Play();
			cameraCinematic = true;
			// Both coroutines start now, so their waits count from entry.
			StartCoroutine (FinishDemo(10));
			StartCoroutine (SoundFinishDemo(7.5f));
			lanternLight = true;
			// The flicker window runs from 4 to 7 s after entry, and the other light goes out
			// after 8 s.
			timeLantern = Time.time + 4;
			GameObject.FindGameObjectWithTag ("luz_linterna").light.enabled = true;
			GameObject.FindGameObjectWithTag ("monster_edward").audio.Play ();
		}
		
	}
	
	IEnumerator FinishDemo(float waitTime) {
		yield return new WaitForSeconds (waitTime);
		Application.LoadLevel (4);
	}
	
	IEnumerator SoundFinishDemo(float waitTime) {
		yield return new WaitForSeconds (waitTime);
		finishDemo_source.Play();
	}
	
	// Update is called once per frame
	void Update () {
		
		if ( lanternLight == true ) {
			
			if ( Time.time > timeLantern && Time.time < timeLantern + 3 ) {
				
				GameObject.FindGameObjectWithTag ("luz_linterna").light.intensity = Random.Range ( 0.7f,1 );
				
				// The sine of time cubed swings faster and faster, so the light is on while the
				// sine is positive and off otherwise, in an irregular pattern.
				float rand = Mathf.Sin ( Time.time * Time.time * Time.time ) + 1;
				if ( rand > 1 ) {
					GameObject.FindGameObjectWithTag ("luz_linterna").light.enabled = true;
				} else {
					GameObject.FindGameObjectWithTag ("luz_linterna").light.enabled = false;
				}
			
			} else if ( Time.time > timeLantern + 3 ) {
				GameObject.FindGameObjectWithTag ("luz_linterna").light.enabled = false;				
			}
			
			// These Find calls keep running every frame after that point.
			if ( Time.time > timeLantern + 4 ) {
				GameObject.Find ("LuzLight").light.enabled = false;
				GameObject.Find ("Luz").renderer.materials[1].shader = Shader.Find ("Bumped Diffuse");
			}
		}
		
	}
}
