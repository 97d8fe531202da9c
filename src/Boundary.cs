using UnityEngine;

public class Boundary : MonoBehaviour {

	void OnTriggerEnter(Collider c){
		Messenger.Broadcast("BoundaryHit", c.gameObject);
	}

}
