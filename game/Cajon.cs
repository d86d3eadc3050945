using UnityEngine;

//Cajon: al usarlo sale hacia delante, o vuelve a entrar si esta abierto
public class Cajon : MonoBehaviour {

	public float distanciaAbrir = 0.4f;
	public float velocidad = 1f;
	public AudioClip sonido;

	Vector3 posicionCerrado;
	float recorrido;
	float objetivo;

	void Awake(){
		posicionCerrado = transform.localPosition;
	}

	public void Interact(){
		objetivo = recorrido <= 0 ? distanciaAbrir : 0;
		if(audio != null && sonido != null) audio.PlayOneShot(sonido);
	}

	void Update(){
		if(recorrido == objetivo) return;
		float paso = velocidad * Time.deltaTime;
		recorrido = Mathf.Abs(objetivo - recorrido) <= paso ? objetivo : recorrido + Mathf.Clamp(objetivo - recorrido, -paso, paso);
		transform.localPosition = posicionCerrado + transform.localRotation * Direccion() * recorrido;
	}

	//Hacia donde sale: el cajon hacia delante
	protected virtual Vector3 Direccion(){
		return Vector3.forward;
	}
}
