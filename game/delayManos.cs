/*
 * Makes the hands lag behind camera turns. Each frame, the parent's pitch change and the
 * grandparent's yaw change are added to running offsets, which lose 1/delay of themselves and are
 * clamped to the limits. The hands then take the negated parent pitch and the grandparent yaw
 * minus 180, plus these offsets and desplazarVer/desplazarHor.
 */
using UnityEngine;

public class delayManos : MonoBehaviour {

	public float delayVertical = 2;
	public float delayHorizontal = 2;
	private Vector3 lastRotationPlayer;
	private Vector3 lastRotationCamera;
	public float limitarArriba = 15f, limitarAbajo = -15f, limitarDerecha = 15f, limitarIzquierda = -15f;
	private float rotacionY;
	private float rotacionFinal;
	private float delayRotationX;
	private float delayRotationY;
	
	public float desplazarVer;
	public float desplazarHor;
	// Use this for initialization
	void Start () {
		lastRotationPlayer = this.transform.parent.parent.eulerAngles;
		lastRotationCamera = this.transform.parent.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {

		delayRotationX += Mathf.DeltaAngle(transform.parent.eulerAngles.x, lastRotationCamera.x);
		if((delayRotationX) > 0 || (delayRotationX) < 0){
			// With delayHorizontal 2, a 10° turn leaves an offset of 5 that frame, then 2.5 on the
			// next frame if the view holds still.
			delayRotationX -= delayRotationX / delayVertical;
		}
		delayRotationX = Mathf.Clamp(delayRotationX, limitarAbajo, limitarArriba);
		
		delayRotationY += Mathf.DeltaAngle(transform.parent.parent.eulerAngles.y, lastRotationPlayer.y);
		if((delayRotationY) > 0 || (delayRotationY) < 0){
			delayRotationY -= delayRotationY / delayHorizontal;
		}
		delayRotationY = Mathf.Clamp(delayRotationY, limitarIzquierda, limitarDerecha);
		float x = -transform.parent.eulerAngles.x - delayRotationX + desplazarVer;
		float y = transform.parent.parent.eulerAngles.y-180 + delayRotationY + desplazarHor;
		transform.eulerAngles = new Vector3 (x, y, 0);
		lastRotationPlayer = transform.parent.parent.eulerAngles;
		lastRotationCamera = transform.parent.eulerAngles;
	}
}
