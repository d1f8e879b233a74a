using UnityEngine;

/// <summary>
/// Holds the scene's name and chat channel for other scripts to read.
/// </summary>
public class SceneConfig : MonoBehaviour {

	public	string	SceneName		=	string.Empty;
	public	string	SceneChatChannel	=	string.Empty;

	// Use this for initialization
	void Start () {
		// Hides this marker object's mesh during play.
		GetComponent<Renderer>().enabled = false;
	}

	// Update is called once per frame
	void Update () {
	}
}
