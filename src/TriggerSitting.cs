using UnityEngine;

/// <summary>
/// Lets the Player sit on a seat by clicking it when in range, and stand up again on any movement
/// input.
/// </summary>
public class TriggerSitting : MonoBehaviour {

	// Used to coordinate logic with presentation (Currently when sitting)
	public bool inRange = false;
	public bool isSitting = false;
	private GameObject seatParent;
	private Renderer seatRenderer;

	[SerializeField]
	private GameObject enteredGameObject;

		// Use this for initialization
	void Start ()
	{
		this.seatParent = this.transform.parent.gameObject;
		this.seatRenderer = this.GetComponent<Renderer>();
		// The renderer serves only as a hover highlight; dropping the reference outside the editor
		// makes OnMouseOver and OnMouseExit do nothing in builds.
		this.seatRenderer.enabled = false;
		// Hide the object for the seat when the game is built
		if (!Application.isEditor)
		{
			this.seatRenderer = null;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// If the player is sitting and is trying to move, unsit them
		if (this.isSitting &&
			this.IsTryingToMove())
		{
			// Runs every frame while seated, so the first nonzero Horizontal, Vertical or Jump
			// axis value stands the player up.
			this.InitiateUnSit();
		}
			
		
	}

	// IsTryingToMove
	// check pressed keys for moving
	private bool IsTryingToMove()
	{
		// True if trying to move (keys, xbox controler, ect)
		bool result = false;
		// Horizontal Movement (left/right arrows keys, a/d, ect)
		// Vertical Movement (up/down arrows keys, w/s, ect)
		if (Input.GetAxis("Horizontal") != 0 ||
			Input.GetAxis("Jump") != 0 ||
			Input.GetAxis("Vertical") != 0)
		{
			result = true;
		}

		return result;
	}

	// Seat has been entered by a trigger collider
	// Can now sit on it
	// Assume there is only one trigger collider and one wall Collider
	private void OnTriggerEnter(Collider otherCollider)
	{
		if (otherCollider.tag == "Player")
		{
			this.inRange = true;
			// Only the last Player collider to enter is remembered; leaving clears it even if
			// another Player collider is still inside.
			this.enteredGameObject = otherCollider.gameObject;
		}
	}

	private void OnTriggerExit(Collider otherCollider)
	{
		if (otherCollider.tag == "Player")
		{
			this.inRange = false;
			this.enteredGameObject = null;
		}
	}

	// If the mouse is over the seat and the player is close enough, show the seat highlight
	void OnMouseOver()
    {
		// turn on the seat Filter
		if (this.inRange &&
			!this.isSitting &&
			this.seatRenderer != null &&
			this.seatRenderer.enabled == false)
		{
			this.seatRenderer.enabled = true;
		}
	}
	// Hide the seat highlight again
    void OnMouseExit()
    {
		if (this.seatRenderer != null &&
			this.seatRenderer.enabled == true)
		{
			this.seatRenderer.enabled = false;
		}
	}

	void OnMouseUpAsButton()
	{
		if (this.enteredGameObject != null &&
			this.inRange &&
			!this.isSitting)
		{
			this.InitiateSit();
		}		
	}

	/// <summary>
	/// Movement and look are turned off before the player is moved, and the seat collider is
	/// disabled so the player can be placed on the seat without colliding with it.
	/// </summary>
	private void InitiateSit()
	{
		if (this.enteredGameObject != null)
		{
			// Turn off player controller while sitting
			this.enteredGameObject.GetComponent<PlayerMovement>().enabled = false;
			this.enteredGameObject.GetComponent<PlayerMouseLook>().enabled = false;
			// Disable the seat collider
			this.seatParent.GetComponent<Collider>().enabled = false;
			// Move the player onto the seat
			this.enteredGameObject.transform.position = this.transform.position;
			this.enteredGameObject.transform.rotation = this.transform.rotation;

			// Set Local properties
			this.isSitting = true;

			// Let everyone else know the player entered a seat
			EventManager.TriggerEvent("onEnterSitting");
		}
	}
	// Un Sit and set the player free
	private void InitiateUnSit()
	{
		if (this.enteredGameObject != null)
		{
			this.enteredGameObject.GetComponent<PlayerMovement>().enabled = true;
			this.enteredGameObject.GetComponent<PlayerMouseLook>().enabled = true;
			// Move the player a little forward on the z axis
			Vector3 pos = this.enteredGameObject.transform.position;
			// Always steps +0.2 along world Z, whatever way the seat faces.
			pos.z += 0.2F;
			this.enteredGameObject.transform.position = pos;
			// Reenable the collider
			this.seatParent.GetComponent<Collider>().enabled = true;

			// Set local properties
			this.isSitting = false;

			// Let everyone know the player just exited a seat
			EventManager.TriggerEvent("onExitSitting");

		}
	}
}
