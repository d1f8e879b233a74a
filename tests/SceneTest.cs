using System;
using System.IO;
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
		if (parent != null) {
			go.transform.parent = parent.transform;
		} else {
			go.SetActive(false);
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

	// The event manager and a player as the scene holds them, started
	protected static GameObject Player() {
		Active(Make("EventManager", null, typeof(EventManager)));
		GameObject player = Make("PlayerController", null, typeof(Rigidbody), typeof(Collider), typeof(Animator),
			typeof(PlayerMovement), typeof(PlayerAnimations), typeof(PlayerMouseLook));
		player.tag = "Player";
		GameObject sphere = Make("CameraSphere", player, typeof(PlayerMouseLook), typeof(MouseZoom));
		GameObject camera = Make("Main Camera", sphere, typeof(Camera), typeof(Collider), typeof(UnderwaterCameraEffect));
		Send("Start", Active(player), sphere, camera);
		return player;
	}

	protected static void Send(string message, params GameObject[] objects) {
		foreach (GameObject go in objects) {
			go.SendMessage(message);
		}
	}

	// What the scripts log while action runs
	protected static string Log(Action action) {
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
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
