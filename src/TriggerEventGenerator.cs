/*
 * Turns trigger contacts from any collider into EventManager events named in the inspector, with
 * one name each for enter, stay and exit.
 */
using UnityEngine;

public class TriggerEventGenerator : MonoBehaviour {

	[SerializeField]
	private string enterTriggerEventName;
	[SerializeField]
	private string exitTriggerEventName;
	[SerializeField]
	private string stayTriggerEventName;


	void OnTriggerEnter(Collider otherCollider)
	{

		// An unset serialized name is empty, and raises no event.
		if (!string.IsNullOrEmpty(this.enterTriggerEventName))
		{
			Debug.Log("OnTriggerEnter: " + otherCollider.name);
			EventManager.TriggerEvent(enterTriggerEventName);
		}

	}

	/// <summary>
	/// Unity calls this on every physics step while a collider overlaps, so the stay event repeats
	/// for as long as the contact lasts.
	/// </summary>
	void OnTriggerStay(Collider otherCollider)
	{
		if (!string.IsNullOrEmpty(this.stayTriggerEventName))
		{
			EventManager.TriggerEvent(stayTriggerEventName);
		}
	}
	void OnTriggerExit(Collider otherCollider)
	{
		if (!string.IsNullOrEmpty(this.exitTriggerEventName))
		{
			Debug.Log("onTriggerExit: " + otherCollider.name);
			EventManager.TriggerEvent(exitTriggerEventName);
		}
	}

}
