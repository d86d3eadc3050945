/*
 * Enemy driven by the eStates machine in FixedUpdate. It waits until the main camera is close with
 * a clear line to it, or attacks at once with atacarAlInstante. It then flies at the camera and
 * latches onto it, while Update deals 1 damage every 2 seconds and OnGUI flashes two textures.
 * Each physics step with Mouse X above 10 costs one of its 50 life points. At zero it is flung
 * off, falls until nearly still, plays Die_new and fades out, then destroys itself.
 */
using UnityEngine;

public class Worm : MonoBehaviour
{
    int MyLifePoints = 50;

	private Transform player, _camera;

	eStates MyState;

	float	timeWorm;
	bool	PlayerDamage;

    private ShowInfo showinfo;

    private bool activated;

    public string message;

    public Texture2D raton;
    public Texture2D raton2;

    public bool atacarAlInstante;

	/// <summary>
	/// Distances are truncated to whole units before comparing, so hits at 2.3 and 2.9 compare as
	/// equal.
	/// </summary>
	int	RaycastSort(RaycastHit x, RaycastHit y) { return (int)x.distance - (int)y.distance; }

	void Start()
	{
		// The player is taken to be the main camera's parent; the raycast in eWait must hit
		// exactly this transform.
		player = Camera.main.transform.parent;
		_camera = Camera.main.transform;
        showinfo = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ShowInfo>();

        
	}

	void	Update()
	{
		// Damage repeats every 2 s while attached; the first hit lands 2 s after latching, because
		// eJumping sets timeWorm then.
		if (timeWorm < Time.time && PlayerDamage == true)
		{
            Player thePlayer = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Player>();
            thePlayer.Damage(1, Vector3.up/2, 1 , true); 
            thePlayer.setAttacker(this.gameObject); 
            timeWorm = Time.time + 2;
		}
	}

	void FixedUpdate()
	{	
		switch(MyState)
		{
		case eStates.eWait:
			RaycastHit hit;
            Vector3 difference = GameObject.FindGameObjectWithTag("MainCamera").transform.position - this.transform.position;

            // A sqrMagnitude of 20 means a distance of about 4.47 units; atacarAlInstante skips
            // this distance test.
            if (difference.sqrMagnitude <= 20.0f || atacarAlInstante)
            {
                bool raycastResult = Physics.Raycast(transform.position, difference, out hit, 20.0f);
                Debug.DrawRay(transform.position, difference, Color.blue);
                // The jump starts only if the worm's renderer is visible and the first hit within
                // 20 units is the player; with atacarAlInstante it jumps either way.
                if (GetComponentInChildren<Renderer>().isVisible && raycastResult 
                    && hit.collider.transform == player)
                {
                    // With gravity off and the collider turned into a trigger, the worm moves
                    // straight at the camera without falling or being blocked.
                    rigidbody.useGravity = false;
                    collider.isTrigger = true;
                    transform.LookAt(_camera.position);
                    Debug.DrawRay(transform.position, transform.forward * 20, Color.green);
                    MyState = eStates.eJumping;
                }else if (atacarAlInstante)
                {
                    rigidbody.useGravity = false;
                    collider.isTrigger = true;
                    transform.LookAt(_camera.position);
                    Debug.DrawRay(transform.position, transform.forward * 20, Color.green);
                    MyState = eStates.eJumping;
                }
            }
            
            break;

		case eStates.eJumping:
			if (animation.IsPlaying("Rise_new") == false)
				animation.Play("Jump_new");
			
			// Closer than 4 units, it is parented to the camera half a unit in front of it, so it
			// follows every head movement. The damage timer and the latched flag also start here.
			if (animation.IsPlaying("Rise_new") == false)
			{
				if ((transform.position - _camera.position).magnitude < 4)
				{
					transform.Rotate(new Vector3(0.0f,0.0f,0.0f));
					transform.parent = _camera;
					transform.position = _camera.position + _camera.forward/2.0f;
					animation.CrossFade("Rise_new");
					MyState = eStates.eInFace;
					PlayerDamage = true;
					timeWorm = Time.time + 2;
					audio.Play();
					activated = true;
					SoundEvent evento = Camera.main.GetComponent<SoundEvent>(); evento.sound(1);
                    transform.LookAt(_camera.position);
				}
				else
				{
                    transform.LookAt(_camera.position);
                    // Otherwise it turns toward the camera and flies at 15 units per second.
                    transform.position += transform.forward * Time.fixedDeltaTime * 15.0f;
				}	
			}
			break;

		case eStates.eInFace:
			CheckDead();
			break;

		case eStates.eDying:
			KillMe();
			break;

		case eStates.eDead:
			PostDeath();
			break;

		case eStates.eFloor:
			Floor();
			break;

		}

        // While latched, the message's appear time is reset on every physics step.
        if (activated)
        {
            showinfo.timeAppear = Time.time;
            showinfo.title = message;
        }

	}

	void OnGUI()
	{
        GUI.depth = 0;
        // Nothing is drawn while the game is paused with timeScale 0.
        if (Time.timeScale != 0 && activated)
        {
            // The rounded value of time × 3 changes every third of a second, so the two textures
            // alternate three times a second.
            if (Mathf.Round(Time.time * 3) % 2 == 0)
                GUI.DrawTexture(new Rect((Screen.width - raton.width) / 2, 140, raton.width, raton.height), raton);
            else
                GUI.DrawTexture(new Rect((Screen.width - raton2.width) / 2, 140, raton2.width, raton2.height), raton2);   
        }

		
	}

	void	CheckDead()
	{
		// Only a physics step with Mouse X above 10 counts, so shaking it off takes at least 50
		// such steps.
		if (Input.GetAxis("Mouse X") > 10)
			MyLifePoints--;
		if (MyLifePoints == 0)
			MyState = eStates.eDying;
	}

	void	KillMe()
	{
		// The worm is detached from the camera and handed back to physics: it is pushed 600
		// forward, plus sideways in proportion to the current Mouse X.
		Camera.main.GetComponent<SoundEvent>().StopSound();
		transform.parent = null;
		rigidbody.useGravity = true;	

		rigidbody.isKinematic = false;
		rigidbody.AddForce(_camera.forward * 600, ForceMode.Force);
		rigidbody.AddForce(_camera.right *  50 * Input.GetAxis("Mouse X"), ForceMode.Force);

		collider.isTrigger = false;
		MyState = eStates.eDead;
		audio.Stop();
        // Also resets respiracion to 100, stops the damage and flashing, and backdates the message
        // so it goes away.
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Breathing>().respiracion = 100;
        PlayerDamage = false;
        activated = false;
        showinfo.timeAppear = 0;
	}

	void	PostDeath()
	{
		// The worm waits until its speed falls below about 0.52, the length of (0.3, 0.3, 0.3).
		if (rigidbody.velocity.sqrMagnitude <= new Vector3(0.3f,0.3f,0.3f).sqrMagnitude)
		{
			animation.CrossFade("Die_new");
			MyState = eStates.eFloor;
		}
	}

	void	Floor()
	{
		if (animation.IsPlaying("Die_new") == false)
		{
            // Materials using Bumped Specular are switched to Transparent/Bumped Specular so that
            // lowering alpha shows on screen.
            var transparentShader = Shader.Find("Bumped Specular");
            var standardShader = Shader.Find("Transparent/Bumped Specular");
            Material[] materials = GetComponentInChildren<Renderer>().materials;

			for (var i = 0; i < materials.Length; i++)
			{
                if (materials[i].shader == transparentShader)
                    materials[i].shader = standardShader;
				Color color = materials[i].color;
				// Alpha falls by 0.4 per second, so from 1 it reaches 0 after 2.5 s; the object is
				// destroyed as soon as any one material reaches zero.
				color.a -= (Time.deltaTime / 2.5f);
				materials[i].color = color;
                if (color.a <= 0.0f)
                {
                    Destroy(gameObject);
                    break;
                }
			}
		}
	}

	void	PlaySound(string _sound)
	{
		audio.Play();
	}

	void	OnTriggerEnter(Collider other)
	{
        // Contacts only matter once life points are at zero or below.
        if (MyLifePoints > 0)
            return;

		// Touching anything other than a cajon- or Terrain-tagged object or the player makes the
		// collider solid and turns gravity on, so the dead worm comes to rest on it.
		if (other.transform.tag != "cajon" && other.transform.tag != "Terrain" 
			&& other.transform != player)
		{
			collider.isTrigger = false;
			rigidbody.useGravity = true;
		}
	}
}
