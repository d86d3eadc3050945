using UnityEngine;

public class SecondDoorEvent : MonoBehaviour {

	bool hasBengala = false;
	bool eventDone = false;
	public GameObject door;
	public GameObject enemyToAttract;

	// Use this for initialization
	void Start () {
		// Add event listener when bengala picked up
		Messenger.AddListener<Item>("bengalaPickUp", BengalaPickUp);
		// Add event listener when player is in the zone
		Messenger.AddListener<GameObject>("playerSecondDoorEvent", PlayerInArea);
		// Add event listener when flee event is end
		Messenger.AddListener("fleeComplete", FleeComplete);
	}

	void Update () {
	}

	void BengalaPickUp(Item bengala){
		if(bengala.id == "6")
			hasBengala = true;
	}

    void PlayerInArea(GameObject player)
    {
		if(hasBengala && !eventDone)
		{
			player.transform.LookAt(enemyToAttract.transform.position);
			Camera.main.transform.LookAt(enemyToAttract.transform.position);
			player.GetComponentInChildren<Player>().Freeze();
			enemyToAttract.SendMessage("SoundDetected", player.transform.position, SendMessageOptions.DontRequireReceiver);
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BengalaGUI>().ShowBengalaIcon();
			ShowText messageComponent = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ShowText>();
			messageComponent.title = Language.Instance.Func("showInfo", "Usa la bengala para stunear");
			messageComponent.timeAppear = Time.time;
			eventDone = true;
		}
    }

	void FleeComplete()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponentInChildren<Player>().UnFreeze();
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BengalaGUI>().HideBengalaIcon();
		Quaternion cameraRotation = Camera.main.transform.rotation;
		Quaternion playerRotation = player.transform.rotation;
		// We want the same rotation in Y
		Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, cameraRotation.eulerAngles.y, cameraRotation.eulerAngles.z));
		// We need only the rotation in the X
		player.transform.rotation = Quaternion.Euler(new Vector3(playerRotation.eulerAngles.x, playerRotation.eulerAngles.y, 0));
	}
}
