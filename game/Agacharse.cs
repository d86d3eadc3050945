/*
 * Shrinks the player's CharacterController to crouch or lie prone while a crouch input is held or
 * toggled, and lowers walking speed meanwhile. Update picks a target height h and collider centre,
 * and on release casts five short upward rays to decide whether standing back up may proceed.
 * FixedUpdate eases the controller toward that target only when Update has flagged it through
 * levantarse.
 */
using UnityEngine;

public class Agacharse : MonoBehaviour {
	/// <summary>
	/// When true, crouching uses the prone target of a quarter of standing height instead of the
	/// crouch target.
	/// </summary>
	public bool estirado=false;
	private CharacterController ch;
	RaycastHit hitCrouch = new RaycastHit();
	RaycastHit hitCrouch2 = new RaycastHit();
	RaycastHit hitCrouch3 = new RaycastHit();
	RaycastHit hitCrouch4 = new RaycastHit();
	RaycastHit hitCrouch5 = new RaycastHit();
	private float rayCastDistance = 1f;
	public bool canUse = true;
	private Transform tr;

	/// <summary>
	/// Standing height read from the controller at Awake; every target height is a fraction of it.
	/// </summary>
	private float height;
	public bool activated = false;
	public LayerMask layermask;
	private float timeCrouch;
	/// <summary>
	/// Cleared early in each Update and set only at its end, so an early return leaves FixedUpdate
	/// idle that step.
	/// </summary>
	private bool levantarse;
	private float h;	
	private float centerY = 0f;

	public float walkSpeed = 4.0f;
	public float crchSpeed = 2.0f;
	public float runSpeed = 6.0f;

	void Awake () {
		tr = transform;
		ch = GetComponent<CharacterController>();
		height = ch.height;
	}

	void Update () 
	{
		// Defaults are full standing height with the centre at zero, which stay in force whenever
		// crouch is off.
		h = height;
		centerY = 0f;
		
		GetComponent<PlayerControls>().walkSpeed=walkSpeed;
		if(ch.isGrounded && Input.GetButton("Run"))
		{
			GetComponent<PlayerControls>().runSpeed=runSpeed;
		}
		
		levantarse = false;
		if(Input.GetButtonDown ("Crouch") && canUse)
			activated = true;

		if(Input.GetButtonUp("Crouch"))	
		{
			activated = false;
		}

		// The joystick button toggles crouch, unlike the keyboard button, which must be held.
		if(Input.GetButtonDown ("CrouchJoy"))
		{	
			activated = !activated;
		}

		if(activated)
		{	
			// Set one second in the past so the time check in FixedUpdate passes at once.
			timeCrouch = Time.time -1;
			
			if(estirado)
			{
				centerY = 0.3f;
				// With a standing height of 2, prone gives h 0.5 and crouching gives h 1.1.
				h = 0.25f * height;
			}	
			else
			{
				centerY = .1f;
				h = 0.55f * height;
			}

			GetComponent<PlayerControls>().walkSpeed=crchSpeed;
		}
		else
		{
			bool isHit = 			Physics.Raycast(transform.position, transform.up, out hitCrouch, rayCastDistance,layermask);
			Debug.DrawRay(transform.position, transform.up, Color.cyan);
			
			bool isHit2 = 			Physics.Raycast(transform.position + Vector3.right*0.32f, transform.up, out hitCrouch2, rayCastDistance,layermask);
			Debug.DrawRay(transform.position - transform.forward*0.32f, transform.up, Color.cyan);
			
			bool isHit3 = 			Physics.Raycast(transform.position - Vector3.right*0.32f, transform.up, out hitCrouch3, rayCastDistance,layermask);
			Debug.DrawRay(transform.position + transform.forward*0.32f, transform.up, Color.cyan);
			
			bool isHit4 = 			Physics.Raycast(transform.position + Vector3.forward*0.32f, transform.up, out hitCrouch4, rayCastDistance,layermask);
			Debug.DrawRay(transform.position - transform.right*0.32f, transform.up, Color.cyan);
			
			bool isHit5 = 			Physics.Raycast(transform.position - Vector3.forward*0.32f, transform.up, out hitCrouch5, rayCastDistance,layermask);
			Debug.DrawRay(transform.position + transform.right*0.32f, transform.up, Color.cyan);
			
			// Runs only while still noticeably shorter than standing, so the checks stop once
			// nearly upright.
			if (ch.height < height - .2 ) {
				GetComponent<PlayerControls>().walkSpeed=crchSpeed;
				if(isHit || isHit2|| isHit3 || isHit4 || isHit5)
				{
					// Any hit on a collider other than the player's own returns before levantarse
					// is set, holding the current crouched height.
					if(hitCrouch.collider)
					{	if (hitCrouch.collider != transform.collider) return;	}
					if(hitCrouch2.collider)
					{	if (hitCrouch2.collider != transform.collider) return;	}
					if(hitCrouch3.collider)
					{	if (hitCrouch3.collider != transform.collider) return;	}
					if(hitCrouch4.collider)
					{	if (hitCrouch4.collider != transform.collider) return;	}
					if(hitCrouch5.collider)
					{	if (hitCrouch5.collider != transform.collider) return;	}
				}
				else
				{
					// With nothing overhead, the body is nudged up about one unit per second while
					// it grows.
					transform.position += Vector3.up*Time.deltaTime;
					estirado = false;
				}			
			}	

		}	
		levantarse=true;
	}

	void FixedUpdate() {
		if(levantarse && Time.time > timeCrouch && canUse)
		{
			float lastH = ch.height;
			Vector3 pos = tr.position;
			
			// Closes a fraction 5*deltaTime of the remaining gap each step, so growth slows near
			// the target.
			ch.height = Mathf.Lerp(ch.height, h, 5*Time.deltaTime);
			ch.center = new Vector3(0,Mathf.Lerp(ch.center.y, centerY, 5*Time.deltaTime),0);
			// Shifts the body by a bit under half the height change; for example, growing from 1.1
			// to 1.3 lifts it about 0.095.
			pos.y += (ch.height-lastH)/2.1f;
			tr.position = pos;
		}
	}

}
