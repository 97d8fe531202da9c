/*
 * Hands this object's and its children's rigidbodies to physics by turning off isKinematic.
 */
using UnityEngine;

public class clskinetify : MonoBehaviour {

	public  void metgodriven()//method
	{
		Rigidbody[] varcmpt=GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody vart in varcmpt)
		 {
			vart.isKinematic=false;
		 }
	}

}
