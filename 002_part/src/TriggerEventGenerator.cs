using UnityEngine;

/// <summary>
/// Turns physics trigger callbacks into named EventManager events so that zones need no code of
/// their own.
/// </summary>
public class TriggerEventGenerator : MonoBehaviour {

	[SerializeField]
	private string enterTriggerEventName;
	[SerializeField]
	private string exitTriggerEventName;
	[SerializeField]
	private string stayTriggerEventName;


	void OnTriggerEnter(Collider otherCollider)
	{

		// The name is compared only with null, so an empty serialized string still passes and
		// fires an event with an empty name.
		if (this.enterTriggerEventName != null)
		{
			Debug.Log("OnTriggerEnter: " + otherCollider.name);
			EventManager.TriggerEvent(enterTriggerEventName);
		}

	}

	void OnTriggerStay(Collider otherCollider)
	{
		if (this.stayTriggerEventName != null)
		{
			EventManager.TriggerEvent(stayTriggerEventName);
		}
	}
	void OnTriggerExit(Collider otherCollider)
	{
		if (this.exitTriggerEventName != null)
		{
			Debug.Log("onTriggerExit: " + otherCollider.name);
			EventManager.TriggerEvent(exitTriggerEventName);
		}
	}

}
