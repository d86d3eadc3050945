/*
 * When the object tagged Player enters this trigger, it broadcasts "playerSecondDoorEvent" with
 * the player; a BroadcastException is logged instead of being thrown.
 */
using UnityEngine;

public class PlayerInZone : MonoBehaviour {

	private GameObject playerGameobject;

	void Awake () {
		playerGameobject = GameObject.FindGameObjectWithTag("Player");
	}

	void Start () {
	}

	void Update () {
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == playerGameobject)
		{
			try
			{
				Messenger.Broadcast("playerSecondDoorEvent", playerGameobject);
			}
			catch (Messenger.BroadcastException exception)	{
				Debug.Log(exception.Message);
			}
		}
	}
}
