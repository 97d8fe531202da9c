/*
 * Sways a tree's leaves back and forth about the x axis between two angle limits. WindManager
 * rescales the speed and limits through SetSway whenever the wind changes.
 */
using UnityEngine;

public class Tree: MonoBehaviour {
    public Transform leaves;
    public float maximumAngle;
    public float minimumAngle;
    public float speed;
    public float currentAngle;
    Vector3 rotateVector;
    float currentMaxAngle;
    float currentMinAngle;
    float currentSpeed;
    int direction = 1;

    void Start() {
        currentSpeed = speed;
        currentMaxAngle = maximumAngle;
        currentMinAngle = minimumAngle;
    }

    /// <summary>
    /// Percentage is wind speed over absoluteMaximum, so 0.5 with maximumAngle 10 gives a limit of
    /// 5. The rotation and angle reset so the new sway starts from rest, but the current direction
    /// is kept.
    /// </summary>
    public void SetSway(float percentage){
        leaves.transform.rotation = Quaternion.identity;
        currentAngle = 0;
        currentSpeed = speed * percentage;
        currentMaxAngle = maximumAngle * percentage;
        currentMinAngle = minimumAngle * percentage;
    }

	void Update () {
        // The angle moves back and forth between the current limits. On overshoot it clamps to the
        // limit and reverses.
        currentAngle += direction * currentSpeed * Time.deltaTime;

        if(direction == 1) {
            if(currentAngle > currentMaxAngle) {
                direction = -1;
                currentAngle = currentMaxAngle;
            }
        } else {
            if(currentAngle < currentMinAngle) {
                direction = 1;
                currentAngle = currentMinAngle;
            }
        }

        rotateVector.x = currentAngle;

        // The leaves are set to the current angle about x, in local space.
        leaves.localRotation = Quaternion.Euler(rotateVector);
    }
}
