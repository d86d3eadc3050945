using UnityEngine;

//Puerta que se abre o se cierra girando; al abrirse avisa con el evento "openDoor" (FirstDoorEvent lo escucha)
public class Puerta2 : MonoBehaviour {

	public float anguloAbrir = 90f;
	//Grados por segundo
	public float velocidadAbrir = 90f;
	public AudioClip sonidoAbrir;
	public AudioClip sonidoCerrar;

	bool abierta;
	float angulo;

	public void Interact(){
		abierta = !abierta;
		if(audio != null) {
			audio.clip = abierta ? sonidoAbrir : sonidoCerrar;
			audio.Play();
		}
		if(abierta) {
			try {
				Messenger.Broadcast("openDoor", gameObject);
			}
			catch (Messenger.BroadcastException e) {
				Debug.Log(e.Message);
			}
		}
	}

	void Update(){
		float objetivo = abierta ? anguloAbrir : 0f;
		if(angulo == objetivo) return;
		float paso = velocidadAbrir * Time.deltaTime;
		angulo = Mathf.Abs(objetivo - angulo) <= paso ? objetivo : angulo + Mathf.Clamp(objetivo - angulo, -paso, paso);
		transform.localRotation = Quaternion.Euler(new Vector3(0, angulo, 0));
	}
}
