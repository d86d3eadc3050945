/*
 * Holds tag names used in FindGameObjectWithTag lookups.
 */
using UnityEngine;

public class Tags : MonoBehaviour {

	public const string player = "Player";

	public const string gameController = "scripts";
	
	public const string playerMedicoSphere = "PlayerMedicoSphere";

}
