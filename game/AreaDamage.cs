/*
 * Damages any object tagged Player by one point while it stays inside this trigger, at most once
 * every 1.5 seconds.
 */
using UnityEngine;

public class AreaDamage : MonoBehaviour {

	private float last_damage;
	private float delay;

	void Awake()
	{
		last_damage = 0;
		delay = 1.5f;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider other)
	{
		// last_damage starts at zero, so the first hit can land only once game time passes 1.5
		// seconds.
		if(Time.time > last_damage + delay && other.tag == "Player")
		{
			// Looks up the Player component on the collider's object or its children.
			Player player = other.GetComponentInChildren<Player>();
			player.Damage(1, Vector3.zero, 0, true);
			last_damage = Time.time;
		}
	}

}
