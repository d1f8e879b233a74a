// Stand-in for the Unity engine (UnityEngine.Events): the listener delegate and the event that
// holds and calls listeners. Not the engine's code; written from the scripts' calls.
using System.Collections.Generic;

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public class UnityEvent {
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			this.listeners.Add(call);
		}

		// Removes a delegate equal to call: the same method on the same object
		public void RemoveListener(UnityAction call) {
			this.listeners.Remove(call);
		}

		public void RemoveAllListeners() {
			this.listeners.Clear();
		}

		// A listener added or removed while the event runs counts from the next Invoke
		public void Invoke() {
			foreach (UnityAction call in this.listeners.ToArray()) {
				call();
			}
		}
	}
}
