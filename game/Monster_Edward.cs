/*
 * Drives a melee monster's animation and the camera's tension effects each frame. Update first
 * eases the static visual angle on SimpleEnemyAIBehavior back toward the value read in Awake.
 * While stunned, it switches that class's static on flag off until beatenTime passes. Otherwise it
 * picks Walk or Idle from its movement since the last frame and raises attacking when near and in
 * sight. A linecast from the player then ramps music, contrast, blur, twirl and breathing on the
 * main camera up or down. OnCollisionEnter only arms the stun that Update reads.
 */
using UnityEngine;

public class Monster_Edward : MonoBehaviour {
	
	Animation anim;
	
	Vector3 last_pos;
	GameObject player;
	
	/// <summary>
	/// Set only while not stunned, so during a stun it keeps its last value.
	/// </summary>
	public bool attacking = false;
	
	bool beaten = false;
	/// <summary>
	/// Lets Hit play once per stun; later stunned frames cross-fade to Idle.
	/// </summary>
	bool idleAfterHit = true;
	float dragableVel;
	float beatenTime;
	public AudioClip musicTension;
	
	float visualAngleOriginal;
	// Use this for initialization
	void Awake () {
		anim = transform.GetComponentInChildren<Animation> ();
		last_pos = transform.position;
		player = GameObject.FindGameObjectWithTag("Player");
		visualAngleOriginal = SimpleEnemyAIBehavior.visualAngle;
	}
	
	// Update is called once per frame
	void Update () {
		// Falls 0.1 per frame, not per second; after the reset to 180 at an original of 60, that
		// is 1200 frames.
		if (SimpleEnemyAIBehavior.visualAngle > visualAngleOriginal)
			SimpleEnemyAIBehavior.visualAngle -= 0.1f;
		
		Vector3 distVector = player.transform.position - transform.position;
		
		if (beaten) {
			// me han dado con algo
			if (Time.time < beatenTime){
				// idšcate arriba papa
				if (idleAfterHit){
					// A static flag, so every reader of SimpleEnemyAIBehavior sees the AI switched
					// off.
					SimpleEnemyAIBehavior.on = false;
					anim.Play("Hit", PlayMode.StopAll);
					idleAfterHit = false;
				} else {
					anim.CrossFade("Idle");
				}		
				
			} else if (Time.time > beatenTime) {
				// hala p pa lante
				idleAfterHit = true;
				beaten = false;
				SimpleEnemyAIBehavior.on = true;
				SimpleEnemyAIBehavior.visualAngle = 180f;
			}
		}
		else {
			// c pu te acerc
			if (CharMoved()) {
			
				anim.CrossFade ("Walk");
				// Walk speed matches controller speed: 1.5 units per second plays at 1.5x.
				anim["Walk"].speed = (GetComponent<CharacterController>().velocity.magnitude);
				
			} else {
				anim.CrossFade ("Idle");
			}
			
			// A squared distance of 3.5 is about 1.87 units. The blend weight is the squared
			// distance, so at 0.5 units it is 0.25.
			if (distVector.sqrMagnitude <= 3.5f && SimpleEnemyAIBehavior.inSight) {
				
				anim.Blend ("Strike", distVector.sqrMagnitude);
				anim["Strike"].speed = 2.0f;
				attacking = true;	
				
			} else {
				attacking = false;	
	
			}
			last_pos = transform.position;
	
		}
		RaycastHit h;
		// h stays default when the line hits nothing, so a null transform means a clear line.
		Physics.Linecast(player.transform.position, transform.position, out h);
		
		float angle =  GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TwirlEffect>().angle;
		
		if (h.transform == null){
			// Starts the clip at volume 0; adding deltaTime/5 brings it to full in about 5
			// seconds.
			if (!Camera.main.audio.isPlaying){
				Camera.main.audio.clip = musicTension;
				Camera.main.audio.Play();
				Camera.main.audio.loop = true;
				Camera.main.audio.volume = 0f;		
			}
			else {
				Camera.main.audio.volume += (Time.deltaTime / 5f);		
			}
			// Play less saturation
			if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ContrastEnhance>().intensity < 2){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ContrastEnhance>().intensity += .1f;		
			}
			
			// Blur
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MotionBlur>().enabled = true;
			if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MotionBlur>().blurAmount < .5){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MotionBlur>().blurAmount += .01f;		
			}
			
			// Twirl Effect
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TwirlEffect>().enabled = true;
			// Uses the angle read above; at 0.1 per frame it needs 150 frames from 0 to reach 15.
			if (angle < 15){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TwirlEffect>().angle += 0.1f;		
			}
			
			// Heartbeat
			if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Breathing>().respiracion < 70){
				// Raised 0.5 per frame up to 70; this class never lowers it.
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Breathing>().respiracion 
					= GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Breathing>().respiracion += 0.5f;
			}
		}
		else {
			// Fades 0.01 per frame and stops only once volume is at or below 0.
			if (Camera.main.audio.volume <= 0f){
				Camera.main.audio.Stop();
			}
			else {
				Camera.main.audio.volume -= .01f;		
			}
			
			if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ContrastEnhance>().intensity > .5){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ContrastEnhance>().intensity -= .1f;		
			}
			
			// Blur
			if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MotionBlur>().blurAmount > 0){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MotionBlur>().blurAmount -= .1f;		
			}
			else {
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MotionBlur>().enabled = false;
			}
			
			if (angle > 0){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TwirlEffect>().angle -= 0.1f;		
			}
			else{
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TwirlEffect>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Compares only x and z with a 0.01 threshold, so vertical motion is not movement.
	/// </summary>
	bool CharMoved() {
		return Mathf.Abs (transform.position.x - last_pos.x) > 0.01 || Mathf.Abs(transform.position.z - last_pos.z) > 0.01;
	}
	
	/// <summary>
	/// Only draggable objects faster than 1 stun. Duration is (speed+1)/2, so speed 3 gives 2
	/// seconds, and a new hit restarts it.
	/// </summary>
	void OnCollisionEnter(Collision hit) {
		if (hit.transform.tag == "draggable") {
			if (hit.relativeVelocity.magnitude > 1) {
				beaten = true;
				dragableVel = hit.relativeVelocity.magnitude+1;
				beatenTime  = Time.time + dragableVel/2;
			}
		}
	}
}
