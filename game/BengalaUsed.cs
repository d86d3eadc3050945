using UnityEngine;
using System.Collections;

public class BengalaUsed : MonoBehaviour {

	private bool fleeingNow;

	// Use this for initialization
	void Start () {
		// Add event listener to make the pestilence flee
		Messenger.AddListener("usedBengala", Flee);
	}

	void Update () {
		if(fleeingNow)
		{
			fleeingNow = false;
			StartCoroutine(WaitNSeconds(3));	
		}
	}

	void Flee()
	{
		fleeingNow = true;
	}
	
	IEnumerator WaitNSeconds(float timeToWait)
	{
		yield return new WaitForSeconds(timeToWait);
		GetComponent<MedicoPesteController>().MakeFlee();
	}
}
