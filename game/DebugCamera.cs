/*
 * Debug view toggles for the camera this sits on, which work only while GodMode is enabled on the
 * "scripts"-tagged object. Key 1 swaps the ambient light between white and the value read at
 * Start, and key 2 toggles wireframe.
 */
using UnityEngine;

public class DebugCamera : MonoBehaviour 
{
	protected bool showWireframes = false;
    private Color originalAmbientLight;
	protected GameObject god;

	void Start()
	{
        originalAmbientLight = RenderSettings.ambientLight;
		god = GameObject.FindGameObjectWithTag("scripts");
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1) && god.GetComponent<GodMode>().enabledMode)
		{
			RenderSettings.ambientLight = RenderSettings.ambientLight == Color.white ? originalAmbientLight : Color.white;
		}
		// Wireframes
		else if (Input.GetKeyDown(KeyCode.Alpha2) && god.GetComponent<GodMode>().enabledMode)
		{
			showWireframes =! showWireframes;
		}
	}
	
	void OnPreRender()
	{
		// Wireframe is turned on only around this camera's render and then reset, so other cameras
		// draw normally.
		GL.wireframe = showWireframes;
	}
	
	void OnPostRender()
	{
		GL.wireframe = false;
	}
}
