// Stand-in for the Unity engine (UnityEngine): the scene's objects, components and behaviours, and
// the life that the engine gives a behaviour (Awake, OnEnable, OnDisable). Not the engine: only the
// members that the scripts call and that a host (the example, the tests) calls to play the engine's
// part, written from those callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		private static int lastInstanceID;
		// Objects that survive Application.LoadLevel
		internal static readonly HashSet<GameObject> keptOnLoad = new HashSet<GameObject>();

		private readonly int instanceID = ++lastInstanceID;
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name {
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		public int GetInstanceID() {
			return this.instanceID;
		}

		// A destroyed object tests false and equals null, as the scripts expect
		public static implicit operator bool(Object obj) {
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aGone = !a;
			bool bGone = !b;
			if (aGone || bGone) {
				return aGone && bGone;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object obj && this == obj;
		}

		public override int GetHashCode() {
			return this.instanceID;
		}

		public override string ToString() {
			return this.name + " (" + this.GetType().FullName + ")";
		}

		public static void DontDestroyOnLoad(Object obj) {
			keptOnLoad.Add(obj is Component component ? component.gameObject : (GameObject)obj);
		}

		// The first such component on an active object, in the order the objects were made
		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in GameObject.all) {
				Component found = go.activeInHierarchy ? go.GetComponent(type) : null;
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.SetActive(false);
				foreach (Transform child in go.transform.children.ToArray()) {
					Destroy(child.gameObject);
				}
				foreach (Component component in go.components) {
					component.destroyed = true;
				}
				go.transform.parent = null;
				GameObject.all.Remove(go);
				keptOnLoad.Remove(go);
			} else if (obj is Component component) {
				if (component is Behaviour behaviour) {
					behaviour.enabled = false;
				}
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}
	}

	public sealed class GameObject : Object {
		// Every live object, in the order they were made
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		private bool isActive = true;

		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			this.transform = (Transform)this.AddComponent(typeof(Transform));
			all.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf {
			get { return this.isActive; }
		}

		public bool active {
			get { return this.isActive; }
			set { this.SetActive(value); }
		}

		public bool activeInHierarchy {
			get {
				return this.isActive && !this.destroyed &&
					(this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value) {
			this.isActive = value;
			foreach (Behaviour behaviour in this.InChildren<Behaviour>(true)) {
				behaviour.Refresh();
			}
		}

		public T GetComponent<T>() {
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return this.components.Find(component => type.IsInstanceOfType(component));
		}

		// Matched by the type's own name, engine types too ("Camera")
		public Component GetComponent(string type) {
			return this.components.Find(component => component.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component {
			return (T)this.AddComponent(typeof(T));
		}

		// The components that the type requires and the object lacks are added first
		public Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type required in require.types) {
					if (required != null && this.GetComponent(required) == null) {
						this.AddComponent(required);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			this.components.Add(component);
			if (component is Behaviour behaviour) {
				behaviour.Refresh();
			}
			return component;
		}

		// Active objects only
		public static GameObject Find(string name) {
			return all.Find(go => go.activeInHierarchy && go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return all.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		// Calls the method, whatever its access, on each enabled MonoBehaviour; value is passed when
		// the method takes one argument. The host delivers Start, Update, triggers and clicks so.
		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in this.components.ToArray()) {
				if (component is MonoBehaviour behaviour && behaviour.enabled) {
					behaviour.Call(methodName, value);
				}
			}
		}

		// The object's components of type T, then those of its descendants
		internal List<T> InChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			foreach (Component component in this.components) {
				if (component is T match) {
					found.Add(match);
				}
			}
			foreach (Transform child in this.transform.children) {
				if (includeInactive || child.gameObject.activeSelf) {
					found.AddRange(child.gameObject.InChildren<T>(includeInactive));
				}
			}
			return found;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return this.gameObject.transform; }
		}

		public override string name {
			get { return this.gameObject.name; }
			set { this.gameObject.name = value; }
		}

		public string tag {
			get { return this.gameObject.tag; }
			set { this.gameObject.tag = value; }
		}

		public T GetComponent<T>() {
			return this.gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return this.gameObject.GetComponent(type);
		}

		public Component GetComponent(string type) {
			return this.gameObject.GetComponent(type);
		}

		public T[] GetComponentsInChildren<T>() {
			return this.gameObject.InChildren<T>(false).ToArray();
		}

		// The object's own, then its ancestors'
		public T GetComponentInParent<T>() {
			for (Transform t = this.transform; t != null; t = t.parent) {
				T found = t.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}
	}

	public class Behaviour : Component {
		private bool isEnabled = true;
		private bool awoken;
		private bool running;

		public bool enabled {
			get { return this.isEnabled; }
			set {
				this.isEnabled = value;
				this.Refresh();
			}
		}

		// Awake once the object is first active; OnEnable and OnDisable as enabled-and-active changes
		internal void Refresh() {
			bool live = !this.destroyed && this.gameObject.activeInHierarchy;
			if (live && !this.awoken) {
				this.awoken = true;
				this.Call("Awake");
			}
			bool on = live && this.isEnabled;
			if (on != this.running) {
				this.running = on;
				this.Call(on ? "OnEnable" : "OnDisable");
			}
		}

		internal void Call(string methodName, object value = null) {
			MethodInfo method = this.GetType().GetMethod(methodName,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				object[] arguments = method.GetParameters().Length == 1 ? new object[] { value } : null;
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		private Quaternion localRotationValue = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Quaternion localRotation {
			get { return this.localRotationValue; }
			set { this.localRotationValue = Quaternion.Normalized(value); }
		}

		public Transform parent {
			get { return this.parentTransform; }
			set {
				this.parentTransform?.children.Remove(this);
				this.parentTransform = value;
				value?.children.Add(this);
			}
		}

		// World values follow the parents' position and rotation; scale is left out
		public Vector3 position {
			get { return this.parent == null ? this.localPosition : this.parent.position + this.parent.rotation * this.localPosition; }
			set { this.localPosition = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * (value - this.parent.position); }
		}

		public Quaternion rotation {
			get { return this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation; }
			set { this.localRotation = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * value; }
		}

		public Matrix4x4 localToWorldMatrix {
			get { return Matrix4x4.TRS(this.position, this.rotation, this.localScale); }
		}

		public Vector3 InverseTransformDirection(Vector3 direction) {
			return Quaternion.Inverse(this.rotation) * direction;
		}

		// A path "a/b/c" through named children
		public Transform Find(string path) {
			Transform found = this;
			foreach (string part in path.Split('/')) {
				found = found.children.Find(child => child.name == part);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		public Transform FindChild(string path) {
			return this.Find(path);
		}
	}
}
