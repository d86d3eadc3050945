using UnityEngine;

//Puerta corredera: al usarla se desliza hacia un lado, o vuelve a su sitio si esta abierta
public class PuertaCorredera : MonoBehaviour {

	public float distanciaAbrir = 1.2f;
	public float velocidad = 1f;
	public AudioClip sonido;

	Vector3 posicionCerrada;
	float recorrido;
	float objetivo;

	void Awake(){
		posicionCerrada = transform.localPosition;
	}

	public void Interact(){
		objetivo = recorrido <= 0 ? distanciaAbrir : 0;
		if(audio != null && sonido != null) audio.PlayOneShot(sonido);
	}

	void Update(){
		if(recorrido == objetivo) return;
		float paso = velocidad * Time.deltaTime;
		recorrido = Mathf.Abs(objetivo - recorrido) <= paso ? objetivo : recorrido + Mathf.Clamp(objetivo - recorrido, -paso, paso);
		transform.localPosition = posicionCerrada + transform.localRotation * Vector3.right * recorrido;
	}
}
