using UnityEngine;

public class FirstDoorEvent : MonoBehaviour {

	public GameObject doorLeft;
	public GameObject doorRight;
	public GameObject enemyToAwake;

	// Use this for initialization
	void Start () {
		// Add event listener when door is opened
		Messenger.AddListener<GameObject>("openDoor", OpenDoor);
	}

	void Update () {
	}

    void OpenDoor(GameObject doorOpened)
    {
        if(doorLeft == doorOpened || doorRight == doorOpened)
        {
            enemyToAwake.SetActive(true);
        }
    }
}
