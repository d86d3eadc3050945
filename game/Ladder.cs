/*
 * Ladder trigger that stays hidden, with its parent's renderer and collider off and its scale
 * flattened. It appears once the player is inside the trigger with an id 1000 item in the
 * inventory and holds Use; that item's slot is then replaced with the inventory's empty item. Once
 * shown, trigger contact with the player keeps the climb flags and a 0.1 s window refreshed.
 * Meanwhile Update stops falling and moves the player's CharacterController from the input axes.
 * canClimb and timeInside are static, so every Ladder shares them.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
	/// <summary>
	/// Any shown ladder the player touches sets this, and any shown ladder's Update clears it once
	/// timeInside has passed.
	/// </summary>
	public static bool canClimb = false;
	private bool usarEscalera = false;
	private GameObject player;
	private GameObject camera;
	
	private static float speed = 2.0f;

	/// <summary>
	/// Climbing stays allowed until this time; each contact with the player pushes it 0.1 s ahead.
	/// </summary>
	private static float timeInside = 0;

    public bool shown = false;

	private Inventory inventory;
    private ShowInfo showinfo;

    private bool oneTimeShow = false;
    private float XScale;
    private float YScale;
    private float ZScale;

	void Awake()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		camera = GameObject.FindGameObjectWithTag("MainCamera");
		inventory = GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>();
        showinfo = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<ShowInfo> ();
        XScale = transform.localScale.x;
        YScale = transform.localScale.y;
        ZScale = transform.localScale.z;
	}

	void Update()
	{
        // Any time scale other than 1, such as 0 while paused, freezes all ladder logic.
        if (Time.timeScale != 1)
            return;

        if (!shown)
        {
            transform.parent.renderer.enabled = false;
            transform.parent.collider.enabled = false;
            // While hidden, the scale is (2, original y, 1); the original scale is restored only
            // on the first shown frame.
            transform.localScale = new Vector3(2, YScale, 1);
        }
        else
        {
            if (oneTimeShow == false)
            {
                transform.parent.renderer.enabled = true;
                transform.parent.collider.enabled = true;
                transform.localScale = new Vector3(XScale, YScale, ZScale);
                oneTimeShow = true;
            }
            if (canClimb && usarEscalera == true)
            {
                // A fall speed of zero stops gravity pulling the player down the ladder; when
                // grounded, an upward velocity of one unit lifts them off the floor.
                player.GetComponent<CharacterMotor>().movement.maxFallSpeed = 0.0f;

                if (player.GetComponent<CharacterController>().isGrounded)
                    player.GetComponent<CharacterMotor>().SetVelocity(Vector3.up);

                // Vertical input moves the player along the camera's forward at 2 units a second.
                // The extra y term is input × MouseLook.rotationY / 4000 per frame and is not
                // scaled by time; for example, input 1 with rotationY 40 adds 0.01.
                player.GetComponent<CharacterController>().Move(camera.transform.forward * Time.deltaTime * speed * Input.GetAxis("Vertical") + new Vector3(0, Input.GetAxis("Vertical") * Camera.main.GetComponent<MouseLook>().rotationY / 4000, 0));
                // Sideways movement runs at half speed, 1 unit a second at full input.
                player.GetComponent<CharacterController>().Move(camera.transform.right * Time.deltaTime * (speed / 2) * Input.GetAxis("Horizontal"));
            }
            else if (!canClimb)
            {
                // Away from any ladder, fall speed 20 and the motor are restored every frame.
                player.GetComponent<CharacterMotor>().movement.maxFallSpeed = 20.0f;
                player.GetComponent<CharacterMotor>().enabled = true;
            }

            // If no contact has happened in the last 0.1 s, climbing ends; OnTriggerStay keeps
            // pushing timeInside forward while the player overlaps the trigger.
            if (timeInside < Time.time)
            {
                canClimb = false;
                usarEscalera = false;
            }
        }
	}

	void OnTriggerEnter(Collider other)
	{
        if (!shown)
        {
            // While hidden, this check runs for whatever collider enters, and the ladder only
            // unlocks if Use is held during that contact.
            foreach(Item item in inventory.inventory_items)
            {
                if(item.id == "1000")
                {
                    showinfo.title = "mensaje de escalera de mano";
                    showinfo.timeAppear = Time.time - 3.7f;
                    if (Input.GetButton("Use"))
                    {

                        shown = true;
                        // The loop is left right after writing into inventory_items, so
                        // enumeration does not go on over a list that has just changed.
                        inventory.inventory_items[inventory.inventory_items.IndexOf(item)] = inventory.emptyItem;
                        break;
                    }
                }
                
            }
        }
        else if ("Player" == other.gameObject.tag)
        {
            canClimb = true;
			usarEscalera = true;
			timeInside = Time.time + 0.1f;
        }
	}

	void OnTriggerStay(Collider other)
	{
		// While hidden, every stay frame retries the unlock, so Use can be pressed some time after
		// entering.
		if (!shown)
			OnTriggerEnter(other);
		// Player contact refreshes the shared climb window on every physics step.
		if ("Player" == other.gameObject.tag)
		{
			canClimb = true;
			usarEscalera = true;
			timeInside = Time.time + 0.1f;
		}
	}

	void OnTriggerExit(Collider other)
	{		
		if ("Player" == other.gameObject.tag)
		{
            showinfo.timeAppear = Time.time-10f;
		}
        
	}
}
