/*
 * A collider named bumper entering the trigger makes this object's clskinetify release its
 * rigidbodies.
 */
using UnityEngine;

public class clstrigger : MonoBehaviour {

	void OnTriggerEnter(Collider varsource)
	{
		if(varsource.name=="bumper")
		{
		    clskinetify varobjmovement=GetComponent<clskinetify>();
		    if(varobjmovement!=null)
		    	varobjmovement.metgodriven();
		}
	}
}
