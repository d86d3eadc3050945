// Stand-in for the CameraFade asset: a colour laid over the whole screen, faded over time.
using UnityEngine;

/// <summary>
/// Update moves the overlay colour toward its target at the per-second rate StartFade sets,
/// stopping exactly on it; OnGUI draws it full-screen while alpha is above zero.
/// </summary>
public class CameraFade : MonoBehaviour {
	public Color currentScreenOverlayColor = new Color(0, 0, 0, 0);
	public Color targetScreenOverlayColor = new Color(0, 0, 0, 0);
	public Texture2D fadeTexture;
	public int fadeGUIDepth = -1000;
	Color deltaColor = new Color(0, 0, 0, 0);

	// Sets the overlay at once, stopping any fade.
	public void SetScreenOverlayColor(Color newScreenOverlayColor) {
		currentScreenOverlayColor = newScreenOverlayColor;
		targetScreenOverlayColor = newScreenOverlayColor;
		deltaColor = new Color(0, 0, 0, 0);
	}

	// Moves the overlay from its current colour to the given one over that many seconds.
	public void StartFade(Color newScreenOverlayColor, float fadeDuration) {
		if (fadeDuration <= 0.0f) {
			SetScreenOverlayColor(newScreenOverlayColor);
			return;
		}
		targetScreenOverlayColor = newScreenOverlayColor;
		deltaColor = new Color((targetScreenOverlayColor.r - currentScreenOverlayColor.r) / fadeDuration,
			(targetScreenOverlayColor.g - currentScreenOverlayColor.g) / fadeDuration,
			(targetScreenOverlayColor.b - currentScreenOverlayColor.b) / fadeDuration,
			(targetScreenOverlayColor.a - currentScreenOverlayColor.a) / fadeDuration);
	}

	void Update() {
		if (currentScreenOverlayColor == targetScreenOverlayColor) return;
		Color step = new Color(deltaColor.r * Time.deltaTime, deltaColor.g * Time.deltaTime, deltaColor.b * Time.deltaTime, deltaColor.a * Time.deltaTime);
		currentScreenOverlayColor = new Color(Towards(currentScreenOverlayColor.r, targetScreenOverlayColor.r, step.r),
			Towards(currentScreenOverlayColor.g, targetScreenOverlayColor.g, step.g),
			Towards(currentScreenOverlayColor.b, targetScreenOverlayColor.b, step.b),
			Towards(currentScreenOverlayColor.a, targetScreenOverlayColor.a, step.a));
	}

	static float Towards(float current, float target, float step) {
		float next = current + step;
		return (step >= 0 && next >= target) || (step <= 0 && next <= target) ? target : next;
	}

	void OnGUI() {
		if (currentScreenOverlayColor.a <= 0) return;
		GUI.depth = fadeGUIDepth;
		GUI.color = currentScreenOverlayColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
	}
}
