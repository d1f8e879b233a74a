/*
 * Keeps the user's ID, character key and player objects on one object, renamed GlobalUserData,
 * that survives scene loads.
 */
using System.Collections.Generic;

using UnityEngine;

public class UserData : MonoBehaviour {

	public string userID;
	public string characterKey;

	public GameObject localPlayer;
	private Dictionary<string, GameObject> remotePlayers = new Dictionary<string, GameObject>();

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
		this.name = "GlobalUserData";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void addUserID(string user_id)
	{
		// An empty string keeps the old value; a null argument throws on Length.
		if(user_id.Length > 0)
		{
			this.userID = user_id;
		}

	}

	public void addCharacterKey(string key)
	{
		if(key.Length > 0)
		{
			this.characterKey = key;
		}
	}

	public void addLocalPlayer(GameObject player)
	{
		// Unity's bool conversion skips null and destroyed objects.
		if (player)
		{
			this.localPlayer = player;
		}
	}
	public void addRemotePlayer(GameObject player)
	{
		if (player)
		{
			// Keyed by object name; Dictionary.Add throws if a second player with the same name is
			// added.
			this.remotePlayers.Add(player.name, player);
		}
	}

}
