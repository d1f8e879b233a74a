using UnityEngine;

public class UnderwaterTrigger : MonoBehaviour {

	[SerializeField]
	private bool isInWater;
	[SerializeField]
	private string colliderName = "Main Camera";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
	}

	void OnTriggerExit(Collider otherCollider)
	{
		if (otherCollider.name == this.colliderName)
		{
			this.CheckPosition(otherCollider);
		}
	}

	// Set water state based on where the camera is in relation to the trigger elevation
	void CheckPosition(Collider otherCollider)
	{
		Debug.Log ("[Underwater::CheckPosition] Trigger Y [" + this.transform.position.y + "], otherCollider Y [" + otherCollider.transform.position.y + "]");

		// Leaving at or below the trigger's pivot height counts as entering water; leaving above
		// it counts as exiting.
		if (otherCollider.transform.position.y <= this.transform.position.y)
		{
			this.isInWater = true;
			EventManager.TriggerEvent("onEnterWater");
		}
		else
		{
			this.isInWater = false;
			EventManager.TriggerEvent("onExitWater");
		}
	}

}
