/*
 * Draws a fixed 64-pixel flare icon near the screen's upper right while visible; ShowBengalaIcon
 * and HideBengalaIcon set visibility and the throw flag together.
 */
using UnityEngine;

public class BengalaGUI : MonoBehaviour
{
	[SerializeField]
	private Texture2D bengalaIcon;
	
	private bool showGUI = false;
	private bool canThrowBengala;
	
	void Start()
	{
		
	}
	
	public void ShowBengalaIcon()
	{
		showGUI = true;
		canThrowBengala = true;
	}
	public void HideBengalaIcon()
	{
		showGUI = false;
		canThrowBengala = false;
	}
	
	private bool CanThrowBengala()
	{
		return canThrowBengala;
	}
	
	private void OnGUI()
	{
		if (!showGUI)
			return;
		
		// At 1920x1080 the area starts at x 1689.6, y 216.
		GUILayout.BeginArea(new Rect(Screen.width * 0.88f, Screen.height * 0.20f, 64, 64));
		GUILayout.Box(bengalaIcon, GUILayout.Width(64), GUILayout.Height(64));
		GUILayout.EndArea();
	}
}
