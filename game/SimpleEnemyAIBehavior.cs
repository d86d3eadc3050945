using UnityEngine;

//Enemigo que acecha: si ve al jugador camina hacia el con su CharacterController.
//El estado es comun a los monstruos (Monster_Edward y Monster_Peste lo leen y lo cambian).
[RequireComponent(typeof(CharacterController))]
public class SimpleEnemyAIBehavior : MonoBehaviour {

	//La inteligencia esta activa
	public static bool on = true;
	//Campo de vision en grados
	public static float visualAngle = 90f;
	//El jugador esta dentro del campo de vision y a la vista
	public static bool inSight;

	public float velocidad = 1.5f;
	public float distanciaVision = 20f;

	GameObject player;
	CharacterController controller;

	void Awake(){
		player = GameObject.FindGameObjectWithTag("Player");
		controller = GetComponent<CharacterController>();
	}

	void Update(){
		Vector3 direccion = player.transform.position - transform.position;
		inSight = EnVision(direccion);
		if(!on || !inSight) return;
		direccion.y = 0;
		transform.rotation = Quaternion.LookRotation(direccion);
		controller.Move(direccion.normalized * velocidad * Time.deltaTime);
	}

	bool EnVision(Vector3 direccion){
		if(Vector3.Angle(transform.forward, direccion) > visualAngle / 2) return false;
		RaycastHit hit;
		return Physics.Raycast(transform.position, direccion, out hit, distanciaVision) && hit.transform.IsChildOf(player.transform);
	}
}
