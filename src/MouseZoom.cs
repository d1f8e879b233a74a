using UnityEngine;

/// <summary>
/// Moves the child "Main Camera" in and out along its local z with the scroll wheel, times
/// zoomSpeed.
/// </summary>
public class MouseZoom : MonoBehaviour {

	public float zoomSpeed = 10.0f;

	// Update is called once per frame
	void Update () {
		Transform mainCamera = this.transform.Find("Main Camera");
		Vector3 position = mainCamera.localPosition;
		position.z += Input.GetAxis("Mouse ScrollWheel") * this.zoomSpeed;
		mainCamera.localPosition = position;
	}
}
