/*
 * Aims the first-person camera with the first finger while the game is playing: x turns the view
 * about the vertical axis and y tilts it within minimumY and maximumY, both by the touch
 * sensitivity in degrees a pixel, averaged over the last frameCounter frames. SetSpawnLocation
 * gives a new straight-ahead rotation and drops the turn made so far.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmoothMouseLook : MonoBehaviour {

	public float touchSensitivityX = 0.1f;
	public float touchSensitivityY = 0.1f;
	public float minimumY = -60f;
	public float maximumY = 60f;
	public int frameCounter = 5;

	private float rotationX;
	private float rotationY;
	private List<float> rotArrayX = new List<float>();
	private List<float> rotArrayY = new List<float>();
	private Quaternion originalRotation;

	void Start () {
		originalRotation = transform.rotation;
		Messenger.AddListener<Vector3>("SetSpawnLocation", OnSetSpawnLocation);
	}

	void OnSetSpawnLocation(Vector3 eulerAngles){
		originalRotation = Quaternion.Euler(eulerAngles);
		rotationX = 0;
		rotationY = 0;
		rotArrayX.Clear();
		rotArrayY.Clear();
		transform.rotation = originalRotation;
	}

	void Update () {
		if(GameManager.State != GameManager.GameState.Playing)
			return;
		if(Input.touchCount > 0){
			Vector2 delta = Input.GetTouch(0).deltaPosition;
			rotationX += delta.x * touchSensitivityX;
			rotationY = Mathf.Clamp(rotationY + delta.y * touchSensitivityY, minimumY, maximumY);
		}
		rotArrayX.Add(rotationX);
		rotArrayY.Add(rotationY);
		if(rotArrayX.Count > frameCounter){
			rotArrayX.RemoveAt(0);
			rotArrayY.RemoveAt(0);
		}
		float averageX = 0;
		float averageY = 0;
		for(int i = 0; i < rotArrayX.Count; i++){
			averageX += rotArrayX[i];
			averageY += rotArrayY[i];
		}
		averageX /= rotArrayX.Count;
		averageY /= rotArrayY.Count;
		// A finger moved up (y rising) looks up, which is a negative turn about x.
		transform.rotation = originalRotation * Quaternion.Euler(-averageY, averageX, 0);
	}
}
