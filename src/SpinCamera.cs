/*
 * Turns the object about its local z axis each frame, easing 2.5% toward a goal rotationSpeed
 * degrees ahead, which is about 0.25 degrees per frame with the defaults.
 */
using UnityEngine;

public class SpinCamera : MonoBehaviour {

	public float rotationSpeed = 10.0f;
	public float rotationSmoothing = 0.025f;

	// Update is called once per frame
	void Update () {

			// Standard-Camera
			Quaternion rotateGoal = transform.localRotation;
			rotateGoal *= Quaternion.Euler(0, 0, rotationSpeed);
			transform.localRotation = Quaternion.Lerp(transform.localRotation, rotateGoal, rotationSmoothing);
		
	}
}
