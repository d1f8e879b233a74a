using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for a test: a cleared scene and input, objects made as the engine's
/// loader makes them, and serialized fields read and set.
/// </summary>
public abstract class SceneTest {

	protected SceneTest() {
		Application.LoadLevel(0);
		foreach (string axis in new[] { "Horizontal", "Vertical", "Jump", "Run", "Sneak", "Mouse X", "Mouse Y", "Mouse ScrollWheel" }) {
			Input.SetAxis(axis, 0);
		}
		Input.SetKeyUp(KeyCode.Return, false);
	}

	// Made inactive, given its components and fields, then set active, so that Awake and OnEnable
	// see the fields
	protected static GameObject Make(string name, GameObject parent, params Type[] components) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		foreach (Type component in components) {
			go.AddComponent(component);
		}
		return go;
	}

	protected static GameObject Active(GameObject go) {
		go.SetActive(true);
		return go;
	}

	protected static void Set(object component, string field, object value) {
		Field(component, field).SetValue(component, value);
	}

	protected static T Get<T>(object component, string field) {
		return (T)Field(component, field).GetValue(component);
	}

	private static FieldInfo Field(object component, string field) {
		return component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
