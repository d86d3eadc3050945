/*
 * A collision faster than 0.5 latches a wind-down that is never reset: each frame the audio pitch
 * and each child's RotatingSubProp speed drop by 0.03, down to zero.
 */
using UnityEngine;

public class Gramola : MonoBehaviour {

	
	bool apagando;
	
	void OnCollisionEnter(Collision other) {
		if(other.relativeVelocity.magnitude > 0.5f){
			apagando = true;
		}
	}
	
	void Update(){
		if(apagando){
			if(GetComponent<AudioSource>().pitch > 0f){
				// The step is per frame, not per second, so a pitch of 1 reaches zero after 34
				// frames.
				GetComponent<AudioSource>().pitch = Mathf.Max(0f, GetComponent<AudioSource>().pitch - 0.03f);
			}
			foreach(Transform child in transform){
				if(child.GetComponent<RotatingSubProp>().velocidad > 0f){
					child.GetComponent<RotatingSubProp>().velocidad = Mathf.Max(0f, child.GetComponent<RotatingSubProp>().velocidad - 0.03f);
				}
			}
		}
	}
	
}
