/*
 * Bobs this camera object up and down while its parent character is grounded, moving and holding
 * Run. A timer advances at a rate set by the parent CharacterController's speed and samples the
 * curva curve. The sample, scaled by the input strength, sets the local y around midpoint. When
 * there is no input the timer is reset, and when the player controller is 1.7 or shorter the
 * position is left alone.
 */
using UnityEngine;

public class HeadBobber : MonoBehaviour {
    public AnimationCurve curva;
    private float timer = 0.0f;
    private float bobbingSpeed = 1f;
    private float bobbingAmount = 1.0f;
    private float midpoint = 0.5f;
    private CharacterMotor parent_cm;
    private float ChCtrlerHeight = 1.80f;

	void Awake() {
        parent_cm = (CharacterMotor)transform.parent.GetComponent("CharacterMotor");
    }

	// Update is called once per frame
	void Update () {
        
        if (parent_cm.IsGrounded())
        {
            float waveslice = 0.0f;
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");
            // The rate is speed divided by 1.2, so at 6 units per second the timer advances 5
            // units per second.
            bobbingSpeed = transform.parent.GetComponent<CharacterController>().velocity.magnitude / 1.2f;

            // With both axes at zero the timer returns to 0, so the next step starts the curve
            // from its beginning.
            if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0)
            {
                timer = 0.0f;
            }
            else
            {
                timer = timer + Time.deltaTime * bobbingSpeed;
                waveslice = curva.Evaluate(timer);

                // The curve is sampled before this wrap by 2π, so it is read at values up to just
                // over 2π.
                if (timer >  Mathf.PI * 2)
                {
                    timer = timer - (2.0f * Mathf.PI);
                }

            }

            ChCtrlerHeight = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>().height;

            // The position only changes when the sample is non-zero, Run is held and the
            // controller is taller than 1.7.
            if (waveslice != 0.0f && Input.GetButton("Run") && ChCtrlerHeight > 1.7)
            {
                Vector3 v3 = transform.localPosition;
                float translateChange = waveslice * bobbingAmount;
                float totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);
                // Diagonal input (1 + 1) is clamped to 1, so it bobs no more than straight input.
                // For example, a sample of 0.2 at full input gives y = 0.5 + 0.2 = 0.7.
                totalAxes = Mathf.Clamp(totalAxes, 0.0f, 1.0f);
                translateChange = totalAxes * translateChange;
                v3.y = midpoint + translateChange;
                transform.localPosition = v3;
            }
           
        }
	}
}
