/*
 * When anything enters this trigger, loads scene build index targetScene if any Player- or
 * Surfboard-tagged collider lies within 20 units.
 */
using UnityEngine;

public class PortalToScene : MonoBehaviour {

	public int targetScene;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider playerToPortal) {
		DetectCollision(playerToPortal);
	}

	void PortalPlayer(object playerToPortal) {
		Debug.Log("gameObject tag is " + gameObject.tag + ".");
		Application.LoadLevel(targetScene);
	}

	void DetectCollision(object playerToPortal) {
		Collider[] overlappingColliders = Physics.OverlapSphere(transform.position, 20.0f);
		// The entering collider is not checked itself; each matching collider in the sphere calls
		// PortalPlayer.
		foreach(Collider collider in overlappingColliders){
			Debug.Log("Collider detected:" + collider + ".");
			if(collider.tag == "Player" || collider.tag == "Surfboard") {
				PortalPlayer(playerToPortal);
			}
		}
	}
}
