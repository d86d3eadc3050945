using UnityEngine;

//Puerta que se abre o se cierra girando, como la de una taquilla; al abrirse avisa con el evento "openDoor" (FirstDoorEvent lo escucha)
public class Puerta2 : ArmarioPuerta {

	public override void Interact(){
		base.Interact();
		if(objetivo != 0) {
			try {
				Messenger.Broadcast("openDoor", gameObject);
			}
			catch (Messenger.BroadcastException e) {
				Debug.Log(e.Message);
			}
		}
	}
}
