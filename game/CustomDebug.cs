/*
 * A debug switch kept as a lazily created singleton. When debugMode is set, Start attaches a
 * DebugCamera to the main camera, Update toggles the GodMode on "_Scripts" while "Use" is held and
 * G is pressed, and DrawRay draws only in that mode.
 */
using UnityEngine;

public class CustomDebug : MonoBehaviour 
{	
	//The instance.
	private static CustomDebug instance;
	public bool debugMode;
	
	//Singleton with getter
	public static CustomDebug Instance
	{
		get
		{
			//The instance does not exist, so we create it.
			if (instance == null)
				instance = new GameObject("CustomDebug").AddComponent<CustomDebug>();
			
			return instance;
		}
	}
	
	// Called on global terminate
	public void OnApplicationQuit() 
	{
		instance = null; 
	}
	
	void Start()
	{
		if(debugMode && null == Camera.main.gameObject.GetComponent<DebugCamera>())
		{
            Camera.main.transform.gameObject.AddComponent<DebugCamera>();
		}	
	}
	void Update()
	{
		if(!debugMode)
			return;
		if ( Input.GetButton("Use") && Input.GetKeyDown(KeyCode.G) ) {
			GodMode godMode = GameObject.Find("_Scripts").GetComponent("GodMode") as GodMode;
			godMode.ChangeStatus();
		}
	}
	public void DrawRay( Vector3 origin, Vector3 direction, Color color )
	{
		if(!debugMode)
			return;
		Debug.DrawRay( origin, direction, color);
	}
}
