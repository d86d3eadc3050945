/*
 * Previews an enemy's animations: holding keys 1 to 5 crossfades to a named clip, and Idle1 is
 * queued after it.
 */
using UnityEngine;

public class Mostrar_enemigo : MonoBehaviour {

	float velocidad=0;
	Animation anim;
	
	void Start () {
	
		anim=transform.GetComponent<Animation>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKey(KeyCode.Alpha1))anim.CrossFade("Hit");
		else if(Input.GetKey(KeyCode.Alpha2))anim.CrossFade("Idle2");
		else if(Input.GetKey(KeyCode.Alpha3))anim.CrossFade("Run");
		else if(Input.GetKey(KeyCode.Alpha4))anim.CrossFade("Strike");
		else if(Input.GetKey(KeyCode.Alpha5))anim.CrossFade("Walk");
		// Queued every frame, so Idle1 follows whichever clip is playing.
		anim.PlayQueued("Idle1");
	
	}
}
