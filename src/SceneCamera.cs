/*
 * Moves the scene camera along a closed loop of waypoints while it is enabled. Each frame it eases
 * position and rotation toward the current waypoint, then moves to the next once closer than
 * distanceToChangeToNewCamera. Start wraps each waypoint in a WaypointDestination and links the
 * last back to the first. Game start and completion switch views through cameraChanger.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneCamera : MonoBehaviour 
{
    [System.Serializable]
    public class WaypointDestination
    {
        public Transform destination;
        public WaypointDestination nextWaypoint;
    }

    public float speed;
    public float distanceToChangeToNewCamera;
    public List<Transform> waypoints = new List<Transform>();
    public WaypointDestination currentDestination;
    public Camera mainCamera;
    public Camera uiCamera;
    Camera myCamera;
    public CameraChanger cameraChanger;

    public void DisableSceneCamera()
    {
        // Hands the view to the main camera; the UI camera stays on in both modes.
        camera.enabled = false;
        mainCamera.enabled = true;
        uiCamera.enabled = true;
    }
    public void EnableSceneCamera()
    {        
        camera.enabled = true;
        mainCamera.enabled = false;
        uiCamera.enabled = true;
    }
	void Start () 
    {
        myCamera = camera;

        foreach(Transform w in waypoints)
        {
            WaypointDestination wd = new WaypointDestination();
            wd.destination = w;
            destinations.Add(wd);
        }

        // With three waypoints the links run 0→1→2→0. An empty waypoints list makes
        // destinations[0] throw.
        for(int i=0; i<waypoints.Count;i++)
        {
            if(i< waypoints.Count-1)
            {
                destinations[i].nextWaypoint = destinations[i+1];
            }
            else //re-link it up						
            {
                destinations[i].nextWaypoint = destinations[0];                
            }            
        }

        currentDestination = destinations[0];
        Messenger.AddListener<int>("GameStarted",OnGameStart);
        Messenger.AddListener("GameCompleted",OnGameComplete);
	}

    public void OnGameStart(int gameLevel)
    {      
        cameraChanger.ChangeTo(0);
    }

    public void OnGameComplete()
    {
        cameraChanger.ChangeTo(0);
        cameraChanger.ChangeTo(3);
    }
	
	void Update () 
    {
        if(!myCamera.enabled)
        {
            return;
            }
        Transform transform = camera.transform;
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;

        Vector3 newPosition = currentDestination.destination.position;
        Quaternion newRotation = currentDestination.destination.rotation;

        float time = Time.deltaTime;
        // A frame of 0.3 s or longer moves the camera by nothing, so a long hitch causes no jump.
        if(time >= 0.3)
        {
            time = 0;
        }

        // The fraction time*speed eases motion: at speed 2 and a 1/60 s frame, the camera covers
        // about 3.3% of the remaining gap, slowing as it nears the waypoint.
        Vector3 desPos = Vector3.Lerp(position,newPosition,time*speed);
        Quaternion desRot = Quaternion.Lerp(rotation,newRotation,time*speed);

        transform.position =  desPos;
        transform.rotation =  desRot;

        //set next destination if we are close to the current one
        if(Vector3.Distance(transform.position,currentDestination.destination.position) < distanceToChangeToNewCamera)
        {
            // The loop never ends, because the last waypoint links back to the first.
            currentDestination = currentDestination.nextWaypoint;
        }
	}

    public List<WaypointDestination> destinations = new List<WaypointDestination>();
}
