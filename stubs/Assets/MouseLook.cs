// Stand-in for the Standard Assets MouseLook, as this game changed it (controlCamara, limitarX, the
// public rotationY). One sits on the player's body and turns it with Mouse X; the one on the camera
// pitches it with Mouse Y.
using UnityEngine;

public class MouseLook : MonoBehaviour {
	public float sensitivityX = 5F;
	public float sensitivityY = 5F;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -80F;
	public float maximumY = 80F;
	public float rotationY = 0F;
	// Turns the horizontal angle's limits on.
	public bool limitarX = false;
	// How much the mouse drives the view, 0 to 1: 0 freezes it.
	public float controlCamara = 1F;

	void Update() {
		if (GetComponent<Camera>() != null) {
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * controlCamara;
			rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		} else {
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * controlCamara;
			if (limitarX) rotationX = Mathf.Clamp(Mathf.DeltaAngle(0, rotationX), minimumX, maximumX);
			transform.localEulerAngles = new Vector3(0, rotationX, 0);
		}
	}
}
