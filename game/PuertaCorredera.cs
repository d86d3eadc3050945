using UnityEngine;

//Puerta corredera: al usarla se desliza hacia un lado, o vuelve a su sitio si esta abierta
public class PuertaCorredera : Cajon {

	protected override Vector3 Direccion(){
		return Vector3.right;
	}
}
