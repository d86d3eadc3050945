using UnityEngine;
using System.Collections.Generic;

//Idiomas del juego: el de los textos y el de las voces, elegidos en el menu principal.
//Los textos salen de la tabla "Language" de Resources: categoria, clave, ingles y espanol separados por tabuladores.
public class Language : MonoBehaviour {

	public enum ChoosenLanguage { en, es }
	public enum AudioLanguage { en, es }

	public ChoosenLanguage lang;
	public AudioLanguage audioLang;

	public static Language Instance{get;private set;}

	Dictionary<string, string[]> tabla = new Dictionary<string, string[]>();

	void Awake(){
		Instance = this;
		lang = (ChoosenLanguage)PlayerPrefs.GetInt("subtitles", 0);
		audioLang = (AudioLanguage)PlayerPrefs.GetInt("lang", 0);
		TextAsset t = (TextAsset)Resources.Load("Language");
		foreach(string linea in t.text.Split('\n')) {
			string[] campos = linea.TrimEnd('\r').Split('\t');
			if(campos.Length < 4 || linea.StartsWith("#")) continue;
			tabla[campos[0] + "\t" + campos[1]] = campos;
		}
	}

	//Texto de la clave en el idioma elegido; si la tabla no la tiene, la clave tal cual
	public string Func(string categoria, string clave){
		string[] campos;
		if(!tabla.TryGetValue(categoria + "\t" + clave, out campos)) return clave;
		return lang == ChoosenLanguage.es ? campos[3] : campos[2];
	}

	//Linea subId de los subtitulos de la cinta: "text" en el idioma elegido, "begin" y "end" en segundos
	public string Subtitulo(string cinta, int subId, string campo){
		string[] campos;
		if(!tabla.TryGetValue("subtitle\t" + cinta + "." + subId, out campos) || campos.Length < 6) return "[ERROR]";
		if(campo == "begin") return campos[2];
		if(campo == "end") return campos[3];
		return lang == ChoosenLanguage.es ? campos[5] : campos[4];
	}
}
