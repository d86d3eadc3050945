using UnityEngine;

//Puerta de taquilla: al usarla gira sobre su eje vertical hasta abrirse, o vuelve a cerrarse.
//Cerrada es la rotacion local identidad.
public class ArmarioPuerta : MonoBehaviour {

	public float anguloAbrir = 100f;
	//Grados por segundo
	public float velocidadAbrir = 90f;
	public AudioClip sonido;

	protected float objetivo;
	bool moviendo;

	public virtual void Interact(){
		objetivo = Mathf.Abs(Angulo()) < 1f ? anguloAbrir : 0f;
		moviendo = true;
		if(audio != null && sonido != null) audio.PlayOneShot(sonido);
	}

	float Angulo(){
		return Mathf.DeltaAngle(0, transform.localEulerAngles.y);
	}

	void Update(){
		if(!moviendo) return;
		float angulo = Angulo();
		float paso = velocidadAbrir * Time.deltaTime;
		if(Mathf.Abs(objetivo - angulo) <= paso) {
			angulo = objetivo;
			moviendo = false;
		} else {
			angulo += Mathf.Clamp(objetivo - angulo, -paso, paso);
		}
		transform.localRotation = Quaternion.Euler(new Vector3(0, angulo, 0));
	}
}
