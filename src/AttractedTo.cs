using UnityEngine;

/// <summary>
/// Each physics step, pulls every rigidbody inside pullRadius around this object towards
/// attractedTo.
/// </summary>
public class AttractedTo : MonoBehaviour {
	
	public GameObject attractedTo; // The object that nearby rigidbodies are pulled towards
	private float strengthOfAttraction;
	
	public float pullRadius = 5; // The radius over which this works
	public float gravConstant = 1000; // This will allow us to change G in engine
	
	void Start () {
	}
	
	// This function runs once per physics calculation
	void FixedUpdate () {
		// Applies this force to all rigidbodies within the determined radius
		Rigidbody rb = GetComponent<Rigidbody>();    // Get this rigidbody
		foreach (Collider c in Physics.OverlapSphere(transform.position, pullRadius)) {
			GameObject otherObject = c.gameObject;
			Rigidbody rbToAttract = otherObject.GetComponent<Rigidbody>();    // Get other rigidbody
			// Colliders without a Rigidbody, such as the ground, are not pulled
			if (otherObject != attractedTo && rbToAttract != null) {
				Vector3 direction = attractedTo.transform.position - otherObject.transform.position;
				// The direction is not normalized, so the force falls off as 1/distance. With
				// G=1000 and masses 1 and 1, distance 2 gives 250 * 2 = 500.
				strengthOfAttraction = gravConstant * rb.mass * rbToAttract.mass / Mathf.Pow(direction.magnitude, 2);
				rbToAttract.AddForce(strengthOfAttraction * direction);
			}
		}
	}
}
