/*
 * Serializable plain data record of a name array, an audio clip and two integers, the last
 * defaulting to -1.
 */
using UnityEngine;
[System.Serializable]

public class SonidosPisadas {

	public string[] nombreObjeto;
	public AudioClip sonido;
	public int posiblSonarSobre100;
	public int siFallaSonarNum = -1;
}
