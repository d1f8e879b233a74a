using UnityEngine;
using UnityEngine.UI;

public class MainInputManager : MonoBehaviour {
	
	[SerializeField]
	private GameObject NetworkManagerObject;
	
	[SerializeField]
	private InputField messageInput;
	
	[SerializeField]
	private Button messageInputButton;
	
	private NetworkManager networkManager;

	// Use this for initialization
	void Start () {
		networkManager = NetworkManagerObject.GetComponent<NetworkManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!messageInput.isFocused) {
			// The key release moves focus back into the chat field.
			if(Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter)) {
				messageInput.Select();
			}
		}
		
	}
	
	public void SendInputMessage() {
		if( messageInput.text.Length > 0 ) {
			// Prefixes the message with the player name, then clears the field and refocuses it
			// for the next message.
			string newMessage = networkManager.player.name + ": " + messageInput.text;
			networkManager.AddMessage(newMessage);
			messageInput.text = string.Empty;
			messageInput.ActivateInputField();
		}
	}
	
	public void MessageInputOnValueChange() {
		// TrimStart removes leading whitespace, so a message of spaces alone becomes empty and is
		// not sent.
		messageInput.text = messageInput.text.TrimStart();
	}
	
	public void MessageInputOnEndEdit() {
		// Escape cancels the edit without sending. Any other end of the edit sends the message.
		if(!messageInput.wasCanceled) {
			SendInputMessage();
		}
	}
}
