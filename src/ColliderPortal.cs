/*
 * Moves a collider entering this trigger by displacementAmount along one axis to the other side of
 * the portal: something past it on that axis is moved back, anything else forward. On y with the
 * portal at 0 and amount 3, an object at 1 lands at -2.
 */
using UnityEngine;

public class ColliderPortal : MonoBehaviour {
	[SerializeField] 
	private DisplacementAxis displacementAxis = DisplacementAxis.yAxis;
	
	[SerializeField] 
	private float displacementAmount = 3f;
	
	[SerializeField] 
	private string excludeName = "Main Camera";
	
	public enum DisplacementAxis {
		xAxis,
		yAxis,
		zAxis
	}
	
	void OnTriggerEnter(Collider other) {
		// A null excludeName excludes nothing; otherwise only an object with exactly that name is
		// left alone.
		if(excludeName == null || other.name != excludeName) {
			Vector3 position = other.transform.position;
			
			if(displacementAxis == DisplacementAxis.xAxis) {
				// The side is decided from world positions, where the move is applied.
				if(other.transform.position.x > transform.position.x) {
					position.x = position.x - displacementAmount;
				} else {
					position.x = position.x + displacementAmount;
				}
			} else if (displacementAxis == DisplacementAxis.yAxis) {
				if(other.transform.position.y > transform.position.y) {
					position.y = position.y - displacementAmount;
				} else {
					position.y = position.y + displacementAmount;
				}
			} else if (displacementAxis == DisplacementAxis.zAxis) {
				if(other.transform.position.z > transform.position.z) {
					position.z = position.z - displacementAmount;
				} else {
					position.z = position.z + displacementAmount;
				}
			}
			
			other.transform.position = position;
		}
	}
}
