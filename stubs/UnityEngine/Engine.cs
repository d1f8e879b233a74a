// Stand-in for the Unity engine (UnityEngine): log, clock, input, physics queries and bodies,
// colliders, renderers, camera, animator, render settings, level loading and the script attributes.
// Not the engine: the host (the example, the tests) sets the clock and the input, and runs the steps.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Time {
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode {
		Return,
		KeypadEnter
	}

	// What the host sets is what the scripts read
	public static class Input {
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static float GetAxis(string axisName) {
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetKeyUp(KeyCode key) {
			return keysUp.Contains(key);
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static void SetKeyUp(KeyCode key, bool released) {
			if (released) {
				keysUp.Add(key);
			} else {
				keysUp.Remove(key);
			}
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The enabled colliders on active objects whose object lies within radius of centre
		public static Collider[] OverlapSphere(Vector3 centre, float radius) {
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in GameObject.all) {
				Collider collider = go.GetComponent<Collider>();
				if (go.activeInHierarchy && collider != null && collider.enabled &&
					(go.transform.position - centre).magnitude <= radius) {
					found.Add(collider);
				}
			}
			return found.ToArray();
		}
	}

	public enum ForceMode {
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	public enum CollisionDetectionMode {
		Discrete,
		Continuous,
		ContinuousDynamic
	}

	// The velocity changes at once; moving the object along it is the host's physics step
	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		public float drag;
		public bool useGravity = true;
		public CollisionDetectionMode collisionDetectionMode;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force) {
				this.velocity += force * (Time.fixedDeltaTime / this.mass);
			} else if (mode == ForceMode.Acceleration) {
				this.velocity += force * Time.fixedDeltaTime;
			} else if (mode == ForceMode.Impulse) {
				this.velocity += force * (1 / this.mass);
			} else {
				this.velocity += force;
			}
		}

		// The force is turned by the body's rotation
		public void AddRelativeForce(Vector3 force, ForceMode mode) {
			this.AddForce(this.transform.rotation * force, mode);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Camera : Behaviour {
	}

	public class Animator : Component {
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetFloat(string name, float value) {
			this.floats[name] = value;
		}

		public void SetBool(string name, bool value) {
			this.bools[name] = value;
		}

		public float GetFloat(string name) {
			return this.floats.TryGetValue(name, out float value) ? value : 0;
		}

		public bool GetBool(string name) {
			return this.bools.TryGetValue(name, out bool value) && value;
		}
	}

	public class Material : Object {
	}

	public static class RenderSettings {
		public static Material skybox;
		public static bool fog;
		public static Color fogColor;
		public static float fogDensity;
	}

	public static class Application {
		public static bool isEditor = false;
		public static int loadedLevel;
		// Set by Quit for the host to read; the process goes on
		public static bool quitRequested;

		public static void Quit() {
			quitRequested = true;
		}

		// Every object that DontDestroyOnLoad did not keep is destroyed
		public static void LoadLevel(int index) {
			loadedLevel = index;
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (go.transform.parent == null && !Object.keptOnLoad.Contains(go)) {
					Object.Destroy(go);
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type[] types;

		public RequireComponent(Type type, Type type2 = null) {
			this.types = new Type[] { type, type2 };
		}
	}
}
