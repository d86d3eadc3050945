/*
 * A free-fly debug mode for the player. ChangeStatus flips enabledMode and also flips the player's
 * collider, its CharacterMotor and any Truenos on this object. While enabled, Update moves the
 * player's transform directly from input instead of through physics. H hands out clones of the
 * flashlight and zippo and sets the camera Player's tiempoPila to 1200.
 */
using UnityEngine;

public class GodMode : MonoBehaviour
{
    public GameObject linterna;
    public GameObject zippo;
	public bool enabledMode;

	protected GameObject humanPlayer;
	protected bool showWireframes = false;
	protected GameObject god;
	/// <summary>
	/// The base speed is 8 units per second, doubled while Run is held.
	/// </summary>
	private float movementSpeed = 8.0f;
	private float speedMultiplier = 2.0f;
	
	void Start()
	{
		humanPlayer = GameObject.FindGameObjectWithTag("Player");
		god = GameObject.FindGameObjectWithTag("scripts");
	}
	
	void Update()
	{
		if(enabledMode)
		{
			if(Input.GetButton("Run"))
			{
				speedMultiplier = 2.0f;
			}
			else
			{
				speedMultiplier = 1.0f;
			}
			// Jump adds +1 up, LeftAlt adds -1, scroll adds 5 per unit, and Vertical and
			// Horizontal add along camera forward and right. The sum isn't normalized: full
			// forward plus full right while running gives about 1.41 × 8 × 2 ≈ 22.6 units per
			// second.
			Vector3 friction = new Vector3();
			if(Input.GetButton("Jump"))
			{
				friction += Vector3.up;
			}
			if(Input.GetKey(KeyCode.LeftAlt))
			{
				friction += -Vector3.up;
			}
			if(Input.GetAxis("Scroll") != 0f)
			{
				friction += Vector3.up * Input.GetAxis("Scroll") * 5; 
			}
			if(Input.GetAxis("Vertical") != 0)
			{
				friction += (Camera.main.transform.forward * Input.GetAxis("Vertical"));
			}
			if(Input.GetAxis("Horizontal") != 0)
			{
				friction += (Camera.main.transform.right * Input.GetAxis("Horizontal"));
			}
			humanPlayer.transform.position += friction
													* movementSpeed 
													* speedMultiplier 
													* Time.deltaTime;
			
			if(Input.GetKeyDown(KeyCode.H))
			{
                // Clones spawn at the origin before being handed to Inventory.AddItem.
                GameObject linterna_clon = Instantiate(linterna, Vector3.zero, Quaternion.identity) as GameObject;
                GameObject zippo_clon = Instantiate(zippo, Vector3.zero, Quaternion.identity) as GameObject;
                GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().AddItem(1, linterna_clon.GetComponent<Item>(), true);
                GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().AddItem(1, zippo_clon.GetComponent<Item>(), true);

                Camera.main.GetComponent<Player>().tiempoPila = 1200;
			}
		}
	}

	public void ChangeStatus ()
	{
		enabledMode = !enabledMode;
		// Each state is flipped rather than set from enabledMode, so they stay in step only if the
		// player starts with its collider and motor on while the mode is off.
		SetPlayerProperties();
        if (transform.GetComponent<Truenos>() != null)
            transform.GetComponent<Truenos>().enabled = !transform.GetComponent<Truenos>().enabled;
	}
	
	protected void SetPlayerProperties()
	{
		humanPlayer.collider.enabled = !humanPlayer.collider.enabled;
		humanPlayer.GetComponent<CharacterMotor>().enabled = !humanPlayer.GetComponent<CharacterMotor>().enabled;
	}
	
	void OnPreRender()
	{
		GL.wireframe = showWireframes;
	}
	
	void OnPostRender()
	{
		GL.wireframe = false;
	}
}
