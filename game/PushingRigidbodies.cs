/*
 * Shoves non-kinematic rigidbodies the character controller walks into: velocity becomes the
 * horizontal move direction with a 0.2 lift, times pushPower, divided by mass, ignoring hits while
 * moving steeply down.
 */
using UnityEngine;

public class PushingRigidbodies : MonoBehaviour {

	public float pushPower = 2.0f;
	private Vector3 pushDir;
	
	
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// no rigidbody
		if (body == null || body.isKinematic)
			return;
		
		// We dont want to push objects below us
		if (hit.moveDirection.y < -0.3f) 
			return;
		// Calculate push direction from move direction
		pushDir = new Vector3 (hit.moveDirection.x, 0.2f, hit.moveDirection.z);
		
		// Apply the push
		body.velocity = pushDir * pushPower / hit.rigidbody.mass;
	}
}
