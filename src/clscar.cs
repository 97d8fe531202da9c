/*
 * Sets a constant force of 3000 along the object's downward axis at start.
 */
using UnityEngine;

public class clscar : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
		Vector3 varf = -transform.up;
	
		constantForce.force = varf*3000;	
	}

}
