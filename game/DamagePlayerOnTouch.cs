/*
 * Hurts a collider tagged Player when it enters this object's trigger, by calling Damage on the
 * first Player component on it or its active children, then allows no further hurt for
 * damageCooldown seconds.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(Collider))]
public class DamagePlayerOnTouch : MonoBehaviour
{
	public int damage = 1;
	public float damageCooldown = 1.0f;
	
	private bool canDamage = true;


	// Use this for initialization
	void Start()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (canDamage && "Player" == other.transform.tag)
			StartCoroutine("DamageTarget", other);
	}

	IEnumerator DamageTarget(Collider other)
	{
		if ("Player" == other.transform.tag && canDamage)
		{
			canDamage = false;
			other.transform.GetComponentInChildren<Player>().Damage(damage, Vector3.up, 0, true);
		}

		yield return new WaitForSeconds(damageCooldown);

		canDamage = true;

	}
}
