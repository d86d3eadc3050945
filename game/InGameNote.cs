using UnityEngine;
using System;

public class InGameNote : MonoBehaviour {

	[SerializeField]
	private Texture2D noteImageEs;	// imagen que aparece en pantalla cuando se coge la nota

	[SerializeField]
	private Texture2D noteImageEn;	// imagen que aparece en pantalla cuando se coge la nota
	
	[SerializeField]
	private string noteAuthor = "?????";			// autor
	
	[SerializeField]
	private string noteDate = "1935-11-11";			// Fecha


	public AudioClip sonidoCoger;

	// Use this for initialization
	void Start () {
		// Tratamiento de nota faltante.
		if(String.IsNullOrEmpty(noteAuthor) || String.IsNullOrEmpty(noteDate)) {
			throw new ArgumentNullException("The NOTE TEXT must have some value!!");
		}

		if(null == noteImageEs || null == noteImageEn) {
			throw new ArgumentNullException("The NOTE must have an IMAGE assigned!!");
		}
	}

	public Note PickUp() {
		Language lang = GameObject.FindGameObjectWithTag("scripts").GetComponent<Language>();
		audioGUI.Instance.playAudio(this.sonidoCoger);
		Note note = new Note();
		note.Author = noteAuthor;
		note.Date = noteDate;
		if(lang.lang == Language.ChoosenLanguage.es) {
			note.Image = noteImageEs;
		} else {
			note.Image = noteImageEn;
		}
		
		return note;
	}

}
