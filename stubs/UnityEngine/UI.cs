// Stand-in for the Unity engine (UnityEngine.UI): text, buttons, scrollbar and input field. Not the
// engine: nothing is drawn; the host clicks, types and ends edits by calling the scripts' handlers.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = string.Empty;
	}

	public class Selectable : Behaviour {
		// The one selectable that has the focus
		internal static Selectable selected;

		public bool interactable = true;

		public void Select() {
			selected = this;
		}
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Scrollbar : Selectable {
		private float position;

		// Kept within 0..1
		public float value {
			get { return this.position; }
			set { this.position = Math.Clamp(value, 0, 1); }
		}
	}

	public class InputField : Selectable {
		public string text = string.Empty;
		// Set by the host when an edit ends with Escape
		public bool wasCanceled;

		public bool isFocused {
			get { return selected == this; }
		}

		public void ActivateInputField() {
			this.Select();
		}

		public void DeactivateInputField() {
			if (selected == this) {
				selected = null;
			}
		}
	}
}
