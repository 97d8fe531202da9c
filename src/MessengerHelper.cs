/*
 * Keeps its object alive across scene loads and calls Messenger.Cleanup when disabled.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public void OnDisable() {
		Messenger.Cleanup();
	}
}
