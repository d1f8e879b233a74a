/*
 * Toggles doorOpen on each mouse click on this object's collider, starting from the state
 * startClosed sets.
 */
using UnityEngine;

public class DoorUse : MonoBehaviour {
	public bool doorOpen = false;
	
	[SerializeField] 
	private bool startClosed = true;
	
	// Use this for initialization
	void Start () {
		doorOpen = !startClosed;
	}
	
	void OnMouseDown () {
		if(doorOpen) {
			doorOpen = false;
		} else {
			doorOpen = true;
		}
	}
}
