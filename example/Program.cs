/*
 * Builds a test scene out of inactive objects kept in one shared list and fills private serialized
 * fields through reflection. It then activates the whole list, so each behaviour's Awake and
 * OnEnable run with those fields already set. It sends Start once and drives 120 frames. Each
 * frame sets the input axes, steps the movie enumerator, sends Update and FixedUpdate to every
 * live active object in the list, moves the player with its own gravity-and-drag step and reports
 * ground crossings as trigger messages. Fixed frames deliver scripted clicks and triggers, and the
 * end prints the resulting state before sending the scene portal the player's trigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for one scene holding each of the scripts: builds the objects, sets
/// serialized fields as the engine's loader does, sends Start, then runs frames with scripted input
/// and the trigger and mouse messages that the engine would deliver.
/// </summary>
public static class Program {

	/// <summary>
	/// Every object Make creates, in creation order. Send walks only this list, so objects a script
	/// creates at run time get no Start, Update or FixedUpdate from this host. Destroyed objects
	/// stay listed but are skipped.
	/// </summary>
	private static readonly List<GameObject> scene = new List<GameObject>();

	public static int Main() {
		// Built inactive, so that Awake and OnEnable see the fields set below
		GameObject eventManager = Make("EventManager", null, typeof(EventManager));
		Make("TestSetup", null, typeof(TestSetup));
		GameObject player = Make("PlayerController", null, typeof(Rigidbody), typeof(Collider), typeof(Animator),
			typeof(PlayerMovement), typeof(PlayerAnimations), typeof(PlayerMouseLook));
		player.tag = "Player";
		// Drag 1 makes the physics step below scale the velocity by 1 - 1 × 0.02 = 0.98 each
		// frame.
		player.GetComponent<Rigidbody>().drag = 1;
		GameObject cameraSphere = Make("CameraSphere", player, typeof(PlayerMouseLook), typeof(MouseZoom));
		// MouseZoom.Update looks this child up by the name "Main Camera" under its own object.
		// Renaming it, or moving it from under CameraSphere, makes Find return null and that
		// Update throw NullReferenceException.
		GameObject mainCamera = Make("Main Camera", cameraSphere, typeof(Camera), typeof(Collider), typeof(UnderwaterCameraEffect));
		mainCamera.transform.localPosition = new Vector3(0, 1.5f, -4);
		// Off until TestSetup switches them on
		player.GetComponent<PlayerMovement>().enabled = false;
		player.GetComponent<PlayerMouseLook>().enabled = false;
		cameraSphere.GetComponent<MouseZoom>().enabled = false;
		mainCamera.GetComponent<Camera>().enabled = false;

		GameObject ground = Make("Ground", null, typeof(Collider), typeof(TriggerEventGenerator));
		// The physics step below sends this object OnTriggerEnter and OnTriggerExit, with the
		// player's Collider, whenever the player's height crosses 0.
		Set(ground.GetComponent<TriggerEventGenerator>(), "enterTriggerEventName", "onGrounded");
		Set(ground.GetComponent<TriggerEventGenerator>(), "exitTriggerEventName", "onExitGround");
		GameObject water = Make("Water", null, typeof(UnderwaterTrigger));
		GameObject cave = Make("CaveEntrance", null, typeof(UndergroundTrigger));
		Make("Cave", null, typeof(Renderer)).tag = "UnderGround";
		Make("Hill", null, typeof(Renderer)).tag = "AboveGround";
		Set(Make("Zones", null, typeof(SceneSelectiveRendering)).GetComponent<SceneSelectiveRendering>(), "selectiveRenderingOn", true);

		GameObject chair = Make("Chair", null, typeof(Collider));
		chair.transform.position = new Vector3(0, 0, 30);
		// A child keeps local position zero, so it sits at its parent's world position, here (0,
		// 0, 30).
		GameObject seat = Make("Seat", chair, typeof(Renderer), typeof(TriggerSitting));
		GameObject door = Make("Door", null, typeof(DoorUse));
		GameObject rock = Make("Rock", null, typeof(Rigidbody), typeof(Collider));
		rock.transform.position = new Vector3(40, 2, 0);
		GameObject portal = Make("Portal", null, typeof(ColliderPortal));
		portal.transform.position = new Vector3(40, 0, 0);
		GameObject planet = Make("Planet", null, typeof(Rigidbody), typeof(AttractedTo));
		planet.transform.position = new Vector3(40, 0, 3);
		planet.GetComponent<AttractedTo>().attractedTo = planet;
		GameObject scenePortal = Make("ScenePortal", null, typeof(PortalToScene));
		scenePortal.GetComponent<PortalToScene>().targetScene = 1;
		scenePortal.transform.position = new Vector3(0, 0, 100);

		GameObject sky = Make("Sky", null, typeof(CelestialSimulation));
		CelestialSimulation celestial = sky.GetComponent<CelestialSimulation>();
		Set(celestial, "sunLight", Make("Sun Light", sky));
		Set(celestial, "theSun", Make("Sun", sky, typeof(CelestialObjectScale)));
		Set(celestial, "theMoon", Make("Moon", sky));
		foreach (string period in new[] { "dawn", "morning", "day", "sunset", "night" }) {
			// The field name and the material name both come from the period: "night" fills
			// nightSkybox with one material named "night sky", which the closing print can show as
			// RenderSettings.skybox.name.
			Set(celestial, period + "Skybox", new Material[] { new Material { name = period + " sky" } });
		}
		Make("Street Lamp", null).tag = "Night Light";
		sky.transform.Find("Sun").localPosition = new Vector3(0, 50, 0);
		sky.transform.Find("Moon").localPosition = new Vector3(0, -50, 0);
		Make("Spinner", null, typeof(SpinCamera));

		GameObject network = Make("NetworkManager", null, typeof(NetworkManager));
		network.GetComponent<NetworkManager>().player = player;
		GameObject chat = Make("Chat", null, typeof(InputField), typeof(MainInputManager));
		Set(chat.GetComponent<MainInputManager>(), "NetworkManagerObject", network);
		Set(chat.GetComponent<MainInputManager>(), "messageInput", chat.GetComponent<InputField>());
		GameObject selectionMenu = Menu("CharacterMenu", false, typeof(GenericSelectionUI));
		GameObject numericMenu = Menu("SettingsMenu", true, typeof(GenericNumericInputListUI));

		GameObject movie = Make("Movie", null, typeof(MoviePlayer));
		movie.GetComponent<MoviePlayer>().url = Path.Combine(AppContext.BaseDirectory, "blank.ogv");
		GameObject meshes = Make("Meshes", null, typeof(MeshCombiner));
		Make("Left", meshes, typeof(MeshFilter)).GetComponent<MeshFilter>().sharedMesh = Triangle();
		Make("Right", meshes, typeof(MeshFilter)).GetComponent<MeshFilter>().sharedMesh = Triangle();
		// Through the stub's CombineMeshes, these two three-vertex triangles give 6 vertices and
		// indices 0 to 5, that is 2 triangles. The Right indices are offset by the 3 vertices
		// before them, and its vertices lie 5 further along x.
		meshes.transform.Find("Right").localPosition = new Vector3(5, 0, 0);
		Make("SceneMarker", null, typeof(SceneConfig), typeof(Renderer)).GetComponent<SceneConfig>().SceneName = "Example";
		GameObject userData = Make("UserData", null, typeof(UserData));

		// Activation runs in creation order, so a parent's behaviours wake before its children's:
		// the player, then CameraSphere, then Main Camera. Awake runs for disabled behaviours too,
		// but OnEnable only for enabled ones. Objects made after this loop stay inactive, so every
		// Make and Menu call must come before it.
		foreach (GameObject go in scene) {
			go.SetActive(true);
		}
		// SendMessage reaches enabled MonoBehaviours only. Behaviours still disabled here never
		// get Start from this host, even if TestSetup enables them later.
		Send("Start");
		// Send also reached MoviePlayer.Start, but the enumerator it returned was dropped. If
		// Start is an iterator method, that call ran none of its body; this enumerator, stepped
		// once per frame before Update, is what runs it.
		IEnumerator movieStart = movie.GetComponent<MoviePlayer>().Start();
		Console.WriteLine("TestSetup: movement " + player.GetComponent<PlayerMovement>().enabled
			+ ", zoom " + cameraSphere.GetComponent<MouseZoom>().enabled + ", camera " + mainCamera.GetComponent<Camera>().enabled);

		// The menus, as a player would click them
		Dictionary<int, SelectionData> entries = new Dictionary<int, SelectionData>();
		// Eight entries for the five selection panels that Menu builds, so there are more entries
		// than panels.
		for (int i = 0; i < 8; i++) {
			entries.Add(i, new SelectionData { Name = "Entry " + i, Description = "Description " + i });
		}
		GenericSelectionUI selection = selectionMenu.GetComponent<GenericSelectionUI>();
		selection.SelectionCallback = index => Console.WriteLine("Selected " + index);
		selection.Load("Characters", "Pick one", entries);
		selection.SetupButton(1, "Play", index => Console.WriteLine("Button " + index));
		selection.OnScrollbarChange(1);
		selection.OnSelectClick(2);
		selection.OnButtonClick(1);
		GenericNumericInputListUI numeric = numericMenu.GetComponent<GenericNumericInputListUI>();
		numeric.SelectionCallback = (index, direction) => Console.WriteLine("Changed " + index + " by " + direction);
		numeric.Load("Settings", "Set each", entries);
		numeric.OnScrollbarChange(1);
		// Clicks the second panel's up button by invoking its onClick. The path must match the one
		// Menu builds for a numeric menu, or Find returns null and this line throws.
		numericMenu.transform.Find("SelectionPanel_2/InputPanel/ButtonUp").GetComponent<Button>().onClick.Invoke();

		Rigidbody body = player.GetComponent<Rigidbody>();
		// 120 frames of 0.02 s, 2.4 s in all. Forward runs for frames 0 to 14 and mouse right for
		// 0 to 4. A scroll of -0.1 comes at 5: with zoomSpeed 10, if MouseZoom is enabled by then,
		// the camera's local z goes from -4 to -5. The jump comes at 20 and the strafe at 105.
		for (int frame = 0; frame < 120; frame++) {
			Input.SetAxis("Vertical", frame < 15 ? 1 : 0);
			Input.SetAxis("Jump", frame == 20 ? 1 : 0);
			Input.SetAxis("Mouse X", frame < 5 ? 1 : 0);
			Input.SetAxis("Mouse ScrollWheel", frame == 5 ? -0.1f : 0);
			Input.SetAxis("Horizontal", frame == 105 ? 1 : 0);
			// GetKeyUp(Return) is true only during frame 60. That frame's Update runs before the
			// frame-60 block below sets the chat text.
			Input.SetKeyUp(KeyCode.Return, frame == 60);
			if (movieStart != null && !movieStart.MoveNext()) {
				movieStart = null;
			}
			Send("Update");
			// One Update and one FixedUpdate per frame, so each frame stands for one fixed step;
			// the stub's deltaTime and fixedDeltaTime are both 0.02.
			Send("FixedUpdate");

			// The physics step: gravity, drag, motion, and the ground's trigger
			bool wasOnGround = player.transform.position.y <= 0;
			if (body.useGravity) {
				// Each frame adds 9.81 × 0.02 = 0.1962 downward.
				body.velocity += Physics.gravity * Time.fixedDeltaTime;
			}
			// Math.Max keeps the factor from going negative, which would reverse the velocity,
			// when drag × 0.02 exceeds 1. From rest, one step gives -0.1962 and then × 0.98 =
			// -0.1923.
			body.velocity = body.velocity * Math.Max(0, 1 - body.drag * Time.fixedDeltaTime);
			Vector3 position = player.transform.position + body.velocity * Time.fixedDeltaTime;
			// Landing pins the height to 0 and clears only the vertical velocity, so horizontal
			// motion carries on, slowed by drag.
			if (position.y <= 0) {
				position.y = 0;
				body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
			}
			player.transform.position = position;
			if (wasOnGround != position.y <= 0) {
				// If the player was on the ground, it has just left, so Exit is sent; otherwise it
				// has just landed, so Enter is sent.
				ground.SendMessage(wasOnGround ? "OnTriggerExit" : "OnTriggerEnter", player.GetComponent<Collider>());
			}

			if (frame == 50) {
				door.SendMessage("OnMouseDown");
				portal.SendMessage("OnTriggerEnter", rock.GetComponent<Collider>());
			} else if (frame == 60) {
				chat.GetComponent<InputField>().text = "  hello";
				chat.SendMessage("MessageInputOnValueChange");
				chat.SendMessage("MessageInputOnEndEdit");
			} else if (frame == 70 || frame == 80) {
				// Water was never moved, so the camera goes to world (0, -2, 0) at frame 70 and
				// (0, 2, 0) at frame 80. Setting the world position works back through the rotated
				// CameraSphere to a new local position, replacing MouseZoom's z.
				mainCamera.transform.position = new Vector3(0, frame == 70 ? -2 : 2, 0) + water.transform.position;
				water.SendMessage("OnTriggerExit", mainCamera.GetComponent<Collider>());
				cave.SendMessage("OnTriggerExit", mainCamera.GetComponent<Collider>());
			} else if (frame == 100) {
				seat.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
				seat.SendMessage("OnMouseUpAsButton");
			}
			// Prints frames 0, 10, ..., 110, plus 21 and 101, the frames just after the jump and
			// the seat: 14 lines in all.
			if (frame % 10 == 0 || frame == 21 || frame == 101) {
				PlayerMovement movement = player.GetComponent<PlayerMovement>();
				Console.WriteLine("frame " + frame + ": player at " + player.transform.position + ", velocity " + body.velocity
					+ ", grounded " + movement.isGrounded + ", jumping " + movement.isJumping + ", swimming " + movement.isSwimming
					+ ", sitting " + player.GetComponent<Animator>().GetBool("Sitting") + ", fog " + RenderSettings.fog);
			}
		}

		Console.WriteLine("Door open: " + door.GetComponent<DoorUse>().doorOpen + ", rock moved to " + rock.transform.position);
		// GameObject.Find skips inactive objects, so this reports whether the lamp is active, not
		// whether it exists.
		Console.WriteLine("Sky: " + celestial.name + " shows " + RenderSettings.skybox.name + ", lamp on " + (GameObject.Find("Street Lamp") != null));
		Console.WriteLine("Chat log: " + string.Join(" | ", network.GetComponent<NetworkManager>().messages));
		Console.WriteLine("Renderers: cave " + GameObject.Find("Cave").GetComponent<Renderer>().enabled
			+ ", hill " + GameObject.Find("Hill").GetComponent<Renderer>().enabled);
		Rect inset = movie.GetComponent<GUITexture>().pixelInset;
		Console.WriteLine("Movie: " + inset.xMin + ".." + inset.xMax + " x " + inset.yMin + ".." + inset.yMax
			+ ", playing " + movie.GetComponent<AudioSource>().isPlaying);
		Console.WriteLine("Combined mesh: " + meshes.GetComponent<MeshFilter>().mesh.vertices.Length + " vertices, "
			+ meshes.GetComponent<MeshFilter>().mesh.triangles.Length / 3 + " triangles");

		// The player reaches the scene portal: the level loads and only the user data stays
		userData.GetComponent<UserData>().addUserID("player-1");
		player.transform.position = scenePortal.transform.position;
		scenePortal.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		// The casts use Object's bool conversion, which is false for a destroyed object. In the
		// stub, name and GetComponent still work on a destroyed object, because destroying keeps
		// its name and its component list.
		Console.WriteLine("Loaded level " + Application.loadedLevel + ": player kept " + (bool)player
			+ ", " + userData.name + " kept " + (bool)userData + " with " + userData.GetComponent<UserData>().userID);
		return 0;
	}

	// An inactive object with the components, under parent
	private static GameObject Make(string name, GameObject parent, params Type[] components) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		foreach (Type component in components) {
			go.AddComponent(component);
		}
		scene.Add(go);
		return go;
	}

	// As the engine's loader sets a serialized field, private or not
	private static void Set(object component, string field, object value) {
		// A misspelt field name makes GetField return null, and the call then throws
		// NullReferenceException. A value of the wrong type makes SetValue throw
		// ArgumentException.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
	}

	// A list menu with its named children, made from their paths
	private static GameObject Menu(string name, bool numeric, Type menuType) {
		GameObject menu = Make(name, null, menuType);
		List<string> paths = new List<string> { "Header/Text", "Instructions/Text", "Scrollbar", "Scrollbar/ScrollUpButton",
			"Scrollbar/ScrollDownButton", "ButtonPanel/QuitButton" };
		for (int i = 1; i <= 5; i++) {
			string panel = "SelectionPanel_" + i + "/";
			paths.AddRange(numeric
				? new[] { panel + "InputPanel/InputField/Text", panel + "InputPanel/ButtonUp", panel + "InputPanel/ButtonDown" }
				: new[] { panel + "NameText", panel + "DescriptionText" });
		}
		for (int i = 1; i <= 3; i++) {
			paths.Add("ButtonPanel/GenericButton_" + i + "/Text");
		}
		foreach (string path in paths) {
			GameObject parent = menu;
			foreach (string part in path.Split('/')) {
				Transform child = parent.transform.Find(part);
				// An existing part is reused. "Scrollbar", made for its own path, becomes the
				// parent in "Scrollbar/ScrollUpButton", and each panel and its InputPanel are made
				// once.
				parent = child != null ? child.gameObject : Make(part, parent);
			}
			// Only the last part of each path gets a component, chosen by suffix. "NameText",
			// "Header/Text" and "InputField/Text" get Text, "Scrollbar" gets Scrollbar, and every
			// other leaf gets a Button. A selection menu has 19 paths and a numeric one 24.
			parent.AddComponent(path.EndsWith("Text") ? typeof(Text) : path.EndsWith("Scrollbar") ? typeof(Scrollbar) : typeof(Button));
		}
		return menu;
	}

	private static Mesh Triangle() {
		// A new Mesh per call, so the two filters do not share one mesh.
		return new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, triangles = new[] { 0, 1, 2 } };
	}

	// Delivers a message to every live, active object, as the engine does each frame
	private static void Send(string message) {
		foreach (GameObject go in scene) {
			// The bool test skips destroyed objects, and activeInHierarchy skips inactive objects
			// and children of inactive parents.
			if (go && go.activeInHierarchy) {
				go.SendMessage(message);
			}
		}
	}
}
