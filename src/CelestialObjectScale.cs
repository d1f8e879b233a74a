/*
 * Each frame, measures the angle between this object's offset from its parent and the parent's
 * offset along the world x axis; a parent is required.
 */
using UnityEngine;

public class CelestialObjectScale : MonoBehaviour {
	
	public CelestialObjectScale () {
	}
	
	void Start () {
		
	}
	
	void Update () {
		getAngle();
	}
	
	// Find the angle between the two objects
	private void getAngle() {
		Vector3 thisPosition = transform.localPosition;
		Vector3 earthPosition = transform.parent.position;
		// Zeroing only x makes the parent minus this point lie along the world x axis.
		Vector3 earthWorldXvector = new Vector3(0, earthPosition.y, earthPosition.z);
		
		Vector3 movingObject = earthPosition - thisPosition;
		Vector3 globalObject = earthPosition - earthWorldXvector;
		float angle = Vector3.Angle(movingObject, globalObject);
	}
}
