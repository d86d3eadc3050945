/*
 * Persists across scenes and calls Messenger.Cleanup each time a level loads.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
	
	private void Awake() {	
			DontDestroyOnLoad(gameObject);
	}
	
	// No need for OnDestroy.
	public void OnLevelWasLoaded(int unused) {
		Messenger.Cleanup();
	}
}
