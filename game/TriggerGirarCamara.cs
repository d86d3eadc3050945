/*
 * On the player's first entry and after delay, turns the player toward target over tiempo seconds.
 * An animation curve drives both the turn speed and the controlCamara value given to the MouseLook
 * components. Jumping and crouching can be blocked and look limits clamped during the turn; Acabar
 * restores all of it and stops the script for good.
 */
using UnityEngine;

public class TriggerGirarCamara : Triggers {
	
	private bool activado;
	
	private bool usado;
	
	/// <summary>
	/// Set by Acabar; once true, Update returns at once, so the trigger never runs again.
	/// </summary>
	private bool acabado;
	
	public GameObject target;
	
	private Vector3 targetPos;
	
	private Quaternion targetDir;
	
	public float rotSpeed = 5.0f;
	
	[Range (-80,80)]
	public float rotationY;
	
	private GameObject pj;
	
	private float rotSpeedFinal;
	
	public float tiempo = 1.0f;
	
	public float delay;
	
	/// <summary>
	/// Curve value at the normalized time, passed to both MouseLook components as controlCamara.
	/// </summary>
	private float indiceCurva;
	
	public AnimationCurve curva = new AnimationCurve(
		new Keyframe(0 , 0),
		new Keyframe(1, 1)
	);
	
	public bool limitarVision;
	
	[HideIfNotSet("limitarVision")]
	public int maximumY = 80;
	
	[HideIfNotSet("limitarVision")]
	public int minimumY = -80;
	
	[HideIfNotSet("limitarVision")]
	public int maximumX = 360;
	
	[HideIfNotSet("limitarVision")]
	public int minimumX = -360;
	
	public bool bloquearAgachar;
	
	public bool bloquearSaltar;
	
	void OnTriggerEnter( Collider other ) {
		
		// Without a target there is nothing to face, so the entry is ignored and logged with this
		// object as context.
		if ( target == null )  {
			Debug.Log("No hay target asignado", gameObject);
			return;
		}
		
		if ( !usado && other.transform.tag == "Player" ) {
			
			usado = true;
			activado = true;
			pj = other.gameObject;
			// Turns delay into the absolute start time.
			delay += Time.time;
			
		}
	}
	
	void Update() {
		
		//Si ya ha acabado no hacemos nada
		if ( acabado == true ) {
			return;
		}
		
		//independientemente si mira o no mira el target -> hace la transicion
		if ( activado && Time.time > delay ) {
			
			//--- Bloqueamos acciones indeseadas
			if ( bloquearSaltar )
				Camera.main.transform.parent.GetComponent<CharacterMotor>().jumping.enabled = false;
			
			if ( bloquearAgachar )
				Camera.main.transform.parent.GetComponent<Agacharse>().canUse = false;
			//---
			
			indiceCurva = curva.Evaluate( (Time.time - delay) / tiempo );
			
			// Speed falls as the curve rises: with rotSpeed 5 and a curve value of 0.2,
			// rotSpeedFinal is 4; at a curve value of 1 the turn stops.
			rotSpeedFinal = rotSpeed * Mathf.Abs( 1 - indiceCurva );
			
			//El personaje
			targetPos = target.transform.position;
			// Keeping the target at the player's height means the body turns only around the
			// vertical axis.
			targetPos.y = pj.transform.position.y;
			targetDir = Quaternion.LookRotation(targetPos - pj.transform.position);
			// Slerp by speed times deltaTime covers a fraction of the remaining angle each frame.
			pj.transform.rotation = Quaternion.Slerp (pj.transform.rotation, targetDir, rotSpeedFinal * Time.deltaTime);
			pj.transform.GetComponent<MouseLook>().controlCamara = indiceCurva;
			
			//La camara
			Camera.main.GetComponent<MouseLook>().controlCamara = indiceCurva;
			
			//Lerp de las rotationY
			Camera.main.GetComponent<MouseLook>().rotationY = Mathf.Lerp ( Camera.main.GetComponent<MouseLook>().rotationY, rotationY, rotSpeedFinal * Time.deltaTime );
			
			if ( limitarVision ) {
				Camera.main.transform.GetComponent<MouseLook>().maximumY = maximumY;
				Camera.main.transform.GetComponent<MouseLook>().minimumY = minimumY;
				Camera.main.transform.parent.GetComponent<MouseLook>().maximumX = maximumX;
				Camera.main.transform.parent.GetComponent<MouseLook>().minimumX = minimumX;
				Camera.main.transform.parent.GetComponent<MouseLook>().limitarX = true;
			}
			
			// On the first frame the default curve gives 0, so the limits set just above are put
			// back to ±80/±360 for that frame; the same happens whenever rotSpeed is not positive.
			if ( indiceCurva <= 0 || rotSpeed <= 0 ) {
				Camera.main.transform.GetComponent<MouseLook>().maximumY = 80;
				Camera.main.transform.GetComponent<MouseLook>().minimumY = -80;
				Camera.main.transform.parent.GetComponent<MouseLook>().maximumX = 360;
				Camera.main.transform.parent.GetComponent<MouseLook>().minimumX = -360;
				Camera.main.transform.parent.GetComponent<MouseLook>().limitarX = false;
			}
			
		}
		
		// Once the curve reaches 1, control is handed fully back before the time is up.
		if ( activado && indiceCurva >= 1 ) {
			pj.transform.GetComponent<MouseLook>().controlCamara = 1;
			Camera.main.GetComponent<MouseLook>().controlCamara = 1;
		}
		
		// Acabar runs once tiempo seconds have passed since the delayed start.
		if ( activado && Time.time > tiempo + delay ) {
			
			Acabar();
			
		}
	}
	
	/// <summary>
	/// Undoes the turn's changes: it re-enables blocked jumping and crouching, sets controlCamara
	/// to 1 on both MouseLook components and restores the default look limits, then marks the
	/// trigger finished. It uses pj, so it needs a prior entry.
	/// </summary>
	public void Acabar() {
		
		//--- Desbloqueamos acciones indeseadas
		if ( bloquearSaltar ) {
			Camera.main.transform.parent.GetComponent<CharacterMotor>().jumping.enabled = true;
		}
		
		if ( bloquearAgachar ) {
			Camera.main.transform.parent.GetComponent<Agacharse>().canUse = true;
		}
		
		//--- /
		
		pj.transform.GetComponent<MouseLook>().controlCamara = 1;
		
		Camera.main.GetComponent<MouseLook>().controlCamara = 1;
		
		// Limits are restored only when this trigger set them.
		if ( limitarVision ) {
			Camera.main.transform.GetComponent<MouseLook>().maximumY = 80;
			Camera.main.transform.GetComponent<MouseLook>().minimumY = -80;
			Camera.main.transform.parent.GetComponent<MouseLook>().maximumX = 360;
			Camera.main.transform.parent.GetComponent<MouseLook>().minimumX = -360;
			Camera.main.transform.parent.GetComponent<MouseLook>().limitarX = false;
		}
		
		//desactivar la script
		acabado = true;
		activado = false;
		
		
	}
	
}
