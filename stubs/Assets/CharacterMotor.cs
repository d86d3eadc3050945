// Stand-in for the Standard Assets first-person motor (CharacterMotor), as this game changed it
// (movement.velocidadTotal). Written from the game's calls: it moves the CharacterController beside it.
using UnityEngine;

[System.Serializable]
public class CharacterMotorMovement {
	public float maxForwardSpeed = 3.0f;
	public float maxSidewaysSpeed = 3.0f;
	public float maxBackwardsSpeed = 1.5f;
	public float maxGroundAcceleration = 30.0f;
	public float maxAirAcceleration = 20.0f;
	public float gravity = 10.0f;
	public float maxFallSpeed = 20.0f;
	// Factor of every speed: 1 is full speed, lowered by TriggerBloquearDesplazamiento.
	public float velocidadTotal = 1.0f;
	[HideInInspector]
	public Vector3 velocity;
}

[System.Serializable]
public class CharacterMotorJumping {
	public bool enabled = true;
	public float baseHeight = 1.0f;
}

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour {
	public bool canControl = true;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();

	bool grounded = true, jumpPressed;
	CharacterController controller;

	void Awake() {
		controller = GetComponent<CharacterController>();
	}

	public bool IsGrounded() {
		return grounded;
	}

	// A push: the motor carries it and then slows it toward what the input asks.
	public void SetVelocity(Vector3 velocity) {
		grounded = false;
		movement.velocity = velocity;
	}

	void Update() {
		float dt = Time.deltaTime;
		if (dt <= 0) return;
		Vector3 input = Vector3.zero;
		if (canControl) input = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		if (input.sqrMagnitude > 1) input = input.normalized;
		float forward = input.z >= 0 ? movement.maxForwardSpeed : movement.maxBackwardsSpeed;
		Vector3 desired = transform.rotation * new Vector3(input.x * movement.maxSidewaysSpeed, 0, input.z * forward) * movement.velocidadTotal;
		desired.y = 0;

		Vector3 velocity = movement.velocity;
		Vector3 horizontal = new Vector3(velocity.x, 0, velocity.z);
		float accel = (grounded ? movement.maxGroundAcceleration : movement.maxAirAcceleration) * dt;
		Vector3 change = desired - horizontal;
		horizontal = change.magnitude <= accel ? desired : horizontal + change.normalized * accel;

		float vertical = velocity.y;
		// A jump pressed in the last frame is taken now, so the press frame still sees the motor grounded.
		if (grounded && jumpPressed) {
			vertical = (float)System.Math.Sqrt(2 * jumping.baseHeight * movement.gravity);
			grounded = false;
		} else if (!grounded || vertical > 0) {
			vertical = Mathf.Clamp(vertical - movement.gravity * dt, -movement.maxFallSpeed, float.MaxValue);
		} else {
			vertical = 0;
		}

		jumpPressed = canControl && jumping.enabled && Input.GetButtonDown("Jump");
		movement.velocity = new Vector3(horizontal.x, vertical, horizontal.z);
		controller.Move(movement.velocity * dt);

		// Ground under the controller's feet stops the fall.
		RaycastHit hit;
		float half = controller.height / 2;
		Vector3 feet = transform.position + controller.center;
		if (movement.velocity.y <= 0 && Physics.Raycast(feet, Vector3.down, out hit, half + 0.1f)) {
			grounded = true;
			movement.velocity = new Vector3(movement.velocity.x, 0, movement.velocity.z);
			transform.position = new Vector3(transform.position.x, hit.point.y + half - controller.center.y, transform.position.z);
		} else {
			grounded = false;
		}
	}
}
