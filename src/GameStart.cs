/*
 * Holds a SceneCamera reference; Start and Update do nothing.
 */
using UnityEngine;

public class GameStart : MonoBehaviour 
{
    public SceneCamera sceneCamera;
	void Start ()
    {
	}
	
	void Update ()
    {	
	}    
}
