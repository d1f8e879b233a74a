using UnityEngine;

// When the camera (pl ayer) moves out of view of this trigger determine if the player is under or over ground
public class UndergroundTrigger : MonoBehaviour {

	/// <summary>
	/// Records the last result only; the renderers are switched by the events, not by this field.
	/// </summary>
	[SerializeField]
	private bool isUnderground;

	[SerializeField]
	private string colliderName = "Main Camera";

	void OnTriggerExit(Collider otherCollider)
	{
		// Matched by GameObject name, so only an object named exactly like colliderName counts.
		if (otherCollider.name == this.colliderName)
		{
			this.CheckPosition(otherCollider);
		}
	}

	// Check the Elevation boty
	void CheckPosition(Collider otherCollider)
	{
		Debug.Log("[Underground::CheckPosition] Trigger Y [" + this.transform.position.y + "], otherCollider Y [" + otherCollider.transform.position.y + "]");

		// If the camera has exited below the trigger, the player is underground
		if (otherCollider.transform.position.y <= this.transform.position.y)
		{
			this.isUnderground = true;
			EventManager.TriggerEvent("onEnterUnderground");
		}
		else
		{
			this.isUnderground = false;
			EventManager.TriggerEvent("onExitUnderground");
		}
	}

}
