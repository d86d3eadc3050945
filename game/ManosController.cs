/*
 * Drives the light held in luz: SwitchLinterna flips it on or off, and GolpearLinterna is a
 * coroutine that blinks it.
 */
using UnityEngine;
using System.Collections;

public class ManosController : MonoBehaviour {
	public Light luz;
	private float timeOff = 0.5f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator GolpearLinterna()
	{
		Debug.Log("entro");
		// Repeats three times, waiting a random 0.1 to 0.5 seconds with the light disabled and as
		// long again with it enabled, and leaves it enabled at the end.
		for(int i = 0; i<3 ; i++)
		{
			timeOff = Random.Range(0.1f, 0.5f);
			luz.enabled = false;
			yield return new WaitForSeconds(timeOff);
			luz.enabled = true;
			yield return new WaitForSeconds(timeOff);
		}
	}

	void SwitchLinterna()
	{
		luz.enabled = !luz.enabled;
	}

}
