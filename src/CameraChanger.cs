/*
 * Switches which camera in allCameras renders, always keeping the UI camera on, and can place a
 * camera at a stored location or make one track a transform. While the player draws, the
 * first-person camera zooms in and SmoothMouseLook sensitivity drops to a tenth. Releasing or
 * cancelling the draw restores both. Any ChangeTo call or BoundaryHit turns following off. While
 * following is on, Update copies the target's rotation and offset position every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraChanger : MonoBehaviour
{

    #region Fields
	public List<GameObject>cameraLocations;
	public List<Camera>allCameras;
	public Camera uiCamera;
	public Camera dynamicCamera; // for default arrow thumbnail
	public Camera firstPersonCamera;
	public Vector3 followVectorOffset;

	private bool following;
	private Transform target;
	private Camera currentCamera;
	public SmoothMouseLook sml;// for futher adjustments like zoom
	private float baseSensitivity;
	public float maximumFOV = 60;
	public float fovZoomAmount = 20;
    #endregion
	void Start () {
		foreach(Camera c in allCameras){
			c.enabled=false;
		}
		// Index 3 is the camera that is on at start, so allCameras needs at least four entries.
		allCameras[3].enabled=true; // default
		uiCamera.enabled=true; // default
		Messenger.AddListener<float,float>("Drawing", OnDrawing);
		Messenger.AddListener("DrawingCancelled", OnDrawingCancelled);
		Messenger.AddListener("Released", OnRelease);
		Messenger.AddListener<GameObject>("BoundaryHit", OnBoundaryHit);
		// The X sensitivity read at start becomes the base for both axes afterwards.
		baseSensitivity=sml.touchSensitivityX;
	}
	void OnBoundaryHit(GameObject go){
		following=false;
	}
	/// <summary>
	/// zoom in as the player draws
	/// there is some adjustment here. In an earlier version, drawing moved the arrow forward, but this felt bad
	/// </summary>
	/// <param name="drawnPercentage">Drawn percentage.</param>
	/// <param name="driftPercentage">Drift percentage.</param>
	void OnDrawing(float drawnPercentage, float driftPercentage){
		// Example: maximumFOV 60, fovZoomAmount 20 and drawn 0.5 give a field of view of 50.
		float zoomVariable = fovZoomAmount*drawnPercentage;
		float finalFOV = maximumFOV-zoomVariable;
		firstPersonCamera.fieldOfView=finalFOV;
		sml.touchSensitivityX = baseSensitivity*0.1f;
		sml.touchSensitivityY =baseSensitivity*0.1f;
	}

	/// <summary>
	/// reset zoom when cancelled
	/// </summary>
	void OnDrawingCancelled(){
		firstPersonCamera.fieldOfView=maximumFOV;
		sml.touchSensitivityX = baseSensitivity;
		sml.touchSensitivityY =baseSensitivity;
	}
	void OnRelease(){
		firstPersonCamera.fieldOfView=maximumFOV;
		sml.touchSensitivityX = baseSensitivity;
		sml.touchSensitivityY =baseSensitivity;
	}
	/// <summary>
	/// change to the desired camera and follow
	/// </summary>
	/// <param name="cameraIndex">Camera index.</param>
	/// <param name="_target">Target.</param>
	public void ChangeToAndFollow(int cameraIndex, Transform _target){
		// ChangeTo clears following, so it must run before following is set to true below.
		ChangeTo(cameraIndex);
		Camera c = allCameras[cameraIndex];
		target=_target;
		currentCamera=c;
		following=true;
	}

	/// <summary>
	/// change to camera at index position
	/// </summary>
	/// <param name="index">Index.</param>
	public void ChangeTo(int index){
		following =false;
		foreach(Camera c in allCameras){
			c.enabled=false;
		}
		allCameras[index].enabled=true;
		uiCamera.enabled=true;
	}
	/// <summary>
	/// change to camera at index position, then set it's position to the vector at locationIndex
	/// </summary>
	/// <param name="cameraIndex">Camera index.</param>
	/// <param name="locationIndex">Location index.</param>
	public void ChangeToAndSetLocation(int cameraIndex, int locationIndex){
		ChangeTo(cameraIndex);
		Camera c = allCameras[cameraIndex];
		// Both indexes must be within their lists.
		GameObject loc = cameraLocations[locationIndex];
		c.transform.rotation=loc.transform.rotation;
		c.transform.position=loc.transform.position;
	}
	/// <summary>
	/// set the camera at cameraIndex to the location at locationIndex without switching to it
	/// </summary>
	/// <param name="cameraIndex">Camera index.</param>
	/// <param name="locationIndex">Location index.</param>
	public void SetLocation(int cameraIndex, int locationIndex){
		Camera c = allCameras[cameraIndex];
		GameObject loc = cameraLocations[locationIndex];
		c.transform.rotation=loc.transform.rotation;
		c.transform.position=loc.transform.position;
	}
	/// <summary>
	/// if the arrow is active (flying, jumping,whatever) make sure the camera is following the target offsetting the camera by followVectorOffset
	/// </summary>
	void Update () {
		if(following){
			// The offset is added in world space and is not rotated with the target.
			currentCamera.transform.position=target.transform.position+followVectorOffset;
			currentCamera.transform.rotation=target.transform.rotation;
		}
	}
}
