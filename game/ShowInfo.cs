/*
 * Shows a centred message whose timing comes from timeAppear, which other code sets along with
 * title. Update translates each new title through Language. The text fades in over 0.2 s, holds
 * until 4 s, fades out by 5 s and then stays hidden. Pausing pushes timeAppear into the past and
 * stops any running fade, which hides the message.
 */
using UnityEngine;
using System.Collections;

public class ShowInfo : MonoBehaviour {
	[HideInInspector]
	public string title;
	private string lastSavedTitle;
	private string tituloMostrar;
	public GUISkin guiskin;
	bool fade;
	[HideInInspector]
	public float timeAppear;
	float lastTimeAppear;
	int pixels;
	Color newColor = new Color(0.5f,0.5f,0.5f,0);
	PauseMenu pausemenu;
	
	void Awake() {
		pausemenu = GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>();
	}
	
	void Update() {
		// Comparing against the stored translated title stops the same title from being translated
		// again every frame.
		if(lastSavedTitle!=title && title!=string.Empty) {
			title = Language.Instance.Func("showInfo",title);
			lastSavedTitle = title;
			tituloMostrar = title;
		}
		if(pausemenu.paused) {
			timeAppear = -100;
			StopAllCoroutines();
		}
		if(Time.time > timeAppear && Time.time<timeAppear+0.2f) {
			if(!fade) {
				fade = true;
				StartCoroutine(FadeTo(0,1,0.2f));
			}
		} else if(Time.time >= timeAppear+0.2f && Time.time <= timeAppear+4) {
			fade = false;
			newColor = new Color(0.5f,0.5f,0.5f,1);
		} else if(Time.time > timeAppear+4 && Time.time<timeAppear+5) {
			if(!fade) {
				fade = true;
				StartCoroutine(FadeTo(1,0,1));
			}
		} else {
			fade = false;
			newColor = new Color(0.5f,0.5f,0.5f,0);
		}
		lastTimeAppear = timeAppear;
	}

	IEnumerator FadeTo(float aValue, float bValue, float aTime) {
		if(lastTimeAppear!=timeAppear) StopCoroutine("FadeTo");
		float t = 0.0f;
		while (t < 1.0f) {
			newColor = new Color(0.5f,0.5f,0.5f,Mathf.Lerp(aValue, bValue, t));
			yield return null;
			t += Time.deltaTime / aTime;
		}
	}

	void OnGUI() {
		GUI.skin = guiskin;
		GUI.color = newColor;
		// The measured text width centres the label horizontally, while the rect itself stays 600
		// wide.
		float ancho = guiskin.GetStyle("Label").CalcSize(new GUIContent(tituloMostrar)).x;
		GUI.Label(new Rect((Screen.width / 2) - ancho / 2,200,600,200), tituloMostrar);
	}
}
