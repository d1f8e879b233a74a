/*
 * At scene start, finds the object named PlayerController and enables its movement and mouse-look
 * scripts, the CameraSphere's look and zoom scripts, and the camera under it, looking the scripts
 * up by type name.
 */
using UnityEngine;

public class TestSetup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		GameObject playerControllerObj = GameObject.Find("PlayerController");
		if (playerControllerObj != null)
		{
			// Every lookup after the PlayerController check is used without a null check, so each
			// named child and component must exist.
			MonoBehaviour playerMovement = (MonoBehaviour)playerControllerObj.GetComponent("PlayerMovement");
			MonoBehaviour playerMouseLook = (MonoBehaviour)playerControllerObj.GetComponent("PlayerMouseLook");
				playerMovement.enabled = true;
				playerMouseLook.enabled = true;

			MonoBehaviour cameraSphereMouseLook = (MonoBehaviour)playerControllerObj.transform.FindChild("CameraSphere").GetComponent("PlayerMouseLook");
			MonoBehaviour cameraSphereMouseZoom = (MonoBehaviour)playerControllerObj.transform.FindChild("CameraSphere").GetComponent("MouseZoom");
				cameraSphereMouseLook.enabled = true;
				cameraSphereMouseZoom.enabled = true;

			GameObject cameraSphereMainCamera = playerControllerObj.transform.FindChild("CameraSphere/Main Camera").gameObject;
			Camera cameraSphereMainCameraScript = cameraSphereMainCamera.GetComponent<Camera>();
			cameraSphereMainCameraScript.enabled = true;

		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
