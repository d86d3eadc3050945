/*
 * Disables its own object at wake when the quality level index is below 3.
 */
using UnityEngine;

public class QualityDecals : MonoBehaviour {

	private int qualityLevel;
	// Use this for initialization
	void Awake () {
	
		qualityLevel = QualitySettings.GetQualityLevel();
		
		if(qualityLevel < 3){
			gameObject.SetActive(false);
		}
		
	}
}
