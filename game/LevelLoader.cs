using UnityEngine;

public class LevelLoader : MonoBehaviour 
{
	public void LoadLevel(string level_to_load){
		Application.LoadLevel(level_to_load);
	}

	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
