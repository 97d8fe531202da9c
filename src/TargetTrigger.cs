/*
 * Whenever any collider enters this trigger, switches cameraChanger to cameraIndex at
 * locationIndex.
 */
using UnityEngine;

public class TargetTrigger : MonoBehaviour 
{
    public CameraChanger cameraChanger;
    public float resetTime;
    public int cameraIndex;
    public int locationIndex;
    bool triggered;
    float triggeredTime;

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    void OnTriggerEnter(Collider c)
    {
        cameraChanger.ChangeToAndSetLocation(cameraIndex,locationIndex);
    }
}
