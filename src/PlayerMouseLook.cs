using UnityEngine;

/// <summary>
/// Turns its object with the mouse: Mouse X about the object's up axis, Mouse Y about its side
/// axis, both times sensitivity.
/// </summary>
public class PlayerMouseLook : MonoBehaviour {

	public float sensitivity = 5.0f;

	// Update is called once per frame
	void Update () {
		// Moving the mouse up looks up, which is a negative turn about the side axis.
		float turnSide = -Input.GetAxis("Mouse Y") * this.sensitivity;
		float turnUp = Input.GetAxis("Mouse X") * this.sensitivity;
		this.transform.localRotation *= Quaternion.Euler(turnSide, turnUp, 0);
	}
}
