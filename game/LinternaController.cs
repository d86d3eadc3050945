/*
 * Toggles the Light on the object tagged "luz_linterna" each time ChangeLanternState runs,
 * flipping its current enabled state.
 */
using UnityEngine;

public class LinternaController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}

	public void ChangeLanternState()
	{

		Light luz = GameObject.FindGameObjectWithTag("luz_linterna").GetComponent<Light>();
		luz.enabled = !luz.enabled;
	}
}
