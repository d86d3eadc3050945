/*
 * Spins its object each frame about local Z (axis 0), X (axis 1) or Y (any other value), at 100 ×
 * velocidad degrees per second.
 */
using UnityEngine;

public class RotatingSubProp : MonoBehaviour {
	
	public int ejeRotacion;
	public float velocidad = 1f;
	
	
	void Update () {
		
		if(ejeRotacion == 0){
			transform.Rotate(Vector3.forward*Time.deltaTime*100f*velocidad);
		}else{
			if(ejeRotacion == 1){
				transform.Rotate(Vector3.right*Time.deltaTime*100f*velocidad);
			}else{
				transform.Rotate(Vector3.up*Time.deltaTime*100f*velocidad);
			}
		}
	
	}
}
