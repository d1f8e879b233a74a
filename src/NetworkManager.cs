using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the local player and keeps the chat log, oldest message first; MainInputManager adds the
/// messages that are typed.
/// </summary>
public class NetworkManager : MonoBehaviour {

	public GameObject player;
	public List<string> messages = new List<string>();

	public void AddMessage(string message)
	{
		this.messages.Add(message);
		Debug.Log("[NetworkManager::AddMessage] " + message);
	}
}
