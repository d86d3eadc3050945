/*
 * Cross-fades this object's Animation to the clip mapped from a state name; a name missing from
 * the table throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedicoPesteAnimationManager : MonoBehaviour, IAnimationManager
{
	private Animation anim;
	private Dictionary<string, string> stateToAnimation = new Dictionary<string, string>()
	{
		{ "idle", "Idle1" },
		{ "walk", "Walk" },
		{ "run", "Run" },
		{ "strike", "Strike" },
		{ "stunned", "Hit" },
			
	};
	
	private void Awake()
	{
		anim = GetComponent<Animation>();
	}
	
	public void PlayAnimationFromState(string state)
	{
		anim.CrossFade(stateToAnimation[state]);
	}
}
