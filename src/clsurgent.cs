/*
 * Holds the body-part transform groups and sets the attached animation to loop when the object
 * starts.
 */
using UnityEngine;

public class clsurgent : MonoBehaviour {

	//Object Creation
	public clsurgentnodes vargamnodes = new clsurgentnodes();

	// Use this for initialization
	void Start () {
	
		animation.wrapMode=WrapMode.Loop;
	}
	public void metcollsionentered(Transform varpbodypart)
	{
	}
	public void metcollidertriggered(Transform varpbodypart)
	{
	}
	
}
