/*
 * Covers the world scripts: CelestialSimulation's sky rotation, sun scaling, skybox periods and
 * lights, then DoorUse, SceneConfig, SpinCamera, MeshCombiner, MoviePlayer, UserData across level
 * loads, and MainInputManager's chat sending through NetworkManager. Sky builds a celestial rig
 * whose private fields are set by reflection before it is switched on. Chat wires an input field
 * to a network manager in the same way.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : SceneTest {

	// A sky that keeps the clock at midnight (no compression), with sun, moon, sun light and a lamp
	private static CelestialSimulation Sky() {
		GameObject sky = Make("Sky", null, typeof(CelestialSimulation));
		sky.transform.position = new Vector3(10, 0, 0);
		CelestialSimulation celestial = sky.GetComponent<CelestialSimulation>();
		Set(celestial, "timeCompression", 0f);
		Set(celestial, "sunLight", Make("Sun Light", sky));
		Set(celestial, "theSun", Make("Sun", sky, typeof(CelestialObjectScale)));
		Set(celestial, "theMoon", Make("Moon", sky));
		foreach (string period in new[] { "dawn", "morning", "day", "sunset", "night" }) {
			// Each period's skybox array holds one material named after that period, so
			// RenderSettings.skybox.name shows which period was chosen.
			Set(celestial, period + "Skybox", new[] { new Material { name = period } });
		}
		// The lamp's state is read through GameObject.Find, which finds only active objects, so a
		// lamp that has been switched off reads as absent.
		GameObject lamp = Make("Lamp", null);
		lamp.tag = "Night Light";
		Active(lamp);
		Active(sky).SendMessage("Start");
		return celestial;
	}

	[Fact]
	public void SkyTurnsToTheTimeAndScalesSunAndMoon() {
		CelestialSimulation sky = Sky();
		Transform sun = sky.transform.Find("Sun");
		sun.localPosition = new Vector3(0, 50, 0);

		Send("Update", sky.gameObject, sun.gameObject);
		Assert.True(sky.transform.localRotation == Quaternion.Euler(0, -15, 20));
		Assert.InRange(sun.localScale.x, 125f / 180, 0.999f);
		Assert.Equal("day", RenderSettings.skybox.name);
		Assert.True(sun.gameObject.activeSelf && RenderSettings.fog);
		Assert.False(sky.transform.Find("Moon").gameObject.activeSelf);
	}

	[Fact]
	public void EachPeriodBeginsJustAfterItsHourWithItsSkyboxAndLights() {
		CelestialSimulation sky = Sky();
		string states = "";
		// The times are seconds since midnight: 21600 is 6:00, 32400 is 9:00, 43200 is 12:00,
		// 72000 is 20:00 and 79200 is 22:00, and each is followed by the next second.
		foreach (float time in new[] { 21600f, 21601f, 32400f, 32401f, 43200f, 43201f, 72000f, 72001f, 79200f, 79201f }) {
			Set(sky, "currentTime", time);
			sky.gameObject.SendMessage("SetSkybox");
			states += RenderSettings.skybox.name + (sky.transform.Find("Sun").gameObject.activeSelf ? " sun" : "")
				+ (sky.transform.Find("Sun Light").gameObject.activeSelf ? " light" : "")
				+ (sky.transform.Find("Moon").gameObject.activeSelf ? " moon" : "")
				+ (GameObject.Find("Lamp") != null ? " lamp" : "") + (RenderSettings.fog ? " fog" : "") + ", ";
		}
		// Each boundary hour still shows the earlier period and the second after it shows the new
		// one, so 21600 is night and 21601 is dawn. The moon shows at night, dawn and sunset, the
		// lamp in every period except day, and fog only while the sun is up.
		Assert.Equal("night moon lamp, dawn sun light moon lamp fog, dawn sun light moon lamp fog, morning sun light lamp fog, "
			+ "morning sun light lamp fog, day sun light fog, day sun light fog, sunset sun light moon lamp fog, "
			+ "sunset sun light moon lamp fog, night moon lamp, ", states);
	}

	[Fact]
	public void DoorStartsAsSetAndFlipsOnEachClick() {
		// Each OnMouseDown flips doorOpen, starting from closed.
		GameObject door = Active(Make("Door", null, typeof(DoorUse)));
		door.SendMessage("Start");
		Assert.False(door.GetComponent<DoorUse>().doorOpen);
		door.SendMessage("OnMouseDown");
		Assert.True(door.GetComponent<DoorUse>().doorOpen);
		door.SendMessage("OnMouseDown");
		Assert.False(door.GetComponent<DoorUse>().doorOpen);
	}

	[Fact]
	public void SceneConfigHidesItsMarker() {
		GameObject marker = Active(Make("SceneConfig", null, typeof(Renderer), typeof(SceneConfig)));
		marker.SendMessage("Start");
		Assert.False(marker.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void SpinCameraTurnsSmoothlyAboutItsZ() {
		GameObject spinner = Active(Make("Spinner", null, typeof(SpinCamera)));
		spinner.SendMessage("Update");
		// A single Update turns it by 0.25 degrees about z.
		Assert.Equal(0.25f, spinner.transform.localRotation.eulerAngles.z, 3);
	}

	[Fact]
	public void MeshCombinerJoinsTheChildMeshesInWorldSpace() {
		// One triangle is shared by every filter. The parts sit at local x 0 and 5 under a parent
		// at world x 1, so their vertices land at world x 1 and 6.
		Mesh triangle = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, triangles = new[] { 0, 1, 2 } };
		// Without and with a mesh of the combiner's own, which is left out
		foreach (Type[] components in new[] { new[] { typeof(MeshCombiner) }, new[] { typeof(MeshFilter), typeof(MeshCombiner) } }) {
			GameObject meshes = Make("Meshes", null, components);
			meshes.transform.position = new Vector3(1, 0, 0);
			if (meshes.GetComponent<MeshFilter>() != null) {
				meshes.GetComponent<MeshFilter>().sharedMesh = triangle;
			}
			for (int i = 0; i < 2; i++) {
				GameObject part = Make("Part " + i, meshes, typeof(MeshFilter));
				part.transform.localPosition = new Vector3(5 * i, 0, 0);
				part.GetComponent<MeshFilter>().sharedMesh = triangle;
			}
			Active(meshes).SendMessage("Start");

			// Vertices come out in world space part by part, and each part's indices are offset by
			// the vertices before it, giving 0, 1, 2 and then 3, 4, 5.
			Mesh combined = meshes.GetComponent<MeshFilter>().mesh;
			Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 1, 0),
				new Vector3(6, 0, 0), new Vector3(7, 0, 0), new Vector3(6, 1, 0) }, combined.vertices);
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combined.triangles);
		}
	}

	[Fact]
	public void MoviePlaysCentredAtItsOwnSizeWithItsSound() {
		GameObject movie = Active(Make("Movie", null, typeof(MoviePlayer)));
		// The clip is blank.ogv, found next to the test binaries.
		movie.GetComponent<MoviePlayer>().url = "file://" + Path.Combine(AppContext.BaseDirectory, "blank.ogv");
		// Start is a coroutine, and stepping its enumerator to the end runs it without an engine
		// loop.
		IEnumerator start = movie.GetComponent<MoviePlayer>().Start();
		while (start.MoveNext()) {
		}

		GUITexture screen = movie.GetComponent<GUITexture>();
		// The inset reaches half the width and half the height either side of zero, so the picture
		// is centred and 64 by 48.
		Assert.Equal((-32f, 32f, -24f, 24f), (screen.pixelInset.xMin, screen.pixelInset.xMax, screen.pixelInset.yMin, screen.pixelInset.yMax));
		Assert.True(((MovieTexture)screen.texture).isPlaying);
		Assert.True(movie.GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(movie.GetComponent<AudioSource>().clip);
	}

	[Fact]
	public void UserDataSurvivesLevelLoadsAndIgnoresEmptyValues() {
		GameObject data = Active(Make("UserData", null, typeof(UserData)));
		UserData user = data.GetComponent<UserData>();
		GameObject hero = Active(Make("Hero", null));
		data.SendMessage("Start");
		// An empty user ID, an empty character key and a null player are all ignored, so the
		// earlier values stay and characterKey, never set, stays null.
		user.addUserID("user-1");
		user.addUserID("");
		user.addCharacterKey("");
		user.addLocalPlayer(hero);
		user.addLocalPlayer(null);

		// The object must survive the level load and is renamed GlobalUserData. It is destroyed at
		// the end so that it does not outlive this test.
		Application.LoadLevel(1);
		// Assert.True uses UnityEngine.Object's bool conversion, which is false once the object is
		// destroyed.
		Assert.True(data);
		Assert.Equal("GlobalUserData", data.name);
		Assert.Equal("user-1", user.userID);
		Assert.Null(user.characterKey);
		Assert.Same(hero, user.localPlayer);
		UnityEngine.Object.Destroy(data);
	}

	// A chat field wired to a NetworkManager whose player is "Hero"
	private static InputField Chat(out NetworkManager network) {
		// "Hero" is the player name that each sent message is prefixed with.
		network = Active(Make("NetworkManager", null, typeof(NetworkManager))).GetComponent<NetworkManager>();
		network.player = Make("Hero", null);
		GameObject chat = Make("Chat", null, typeof(InputField), typeof(MainInputManager));
		Set(chat.GetComponent<MainInputManager>(), "NetworkManagerObject", network.gameObject);
		Set(chat.GetComponent<MainInputManager>(), "messageInput", chat.GetComponent<InputField>());
		Active(chat).SendMessage("Start");
		return chat.GetComponent<InputField>();
	}

	[Fact]
	public void EnterFocusesTheChatAndAnEndedEditSendsTheMessage() {
		InputField field = Chat(out NetworkManager network);
		// The Return key being released during Update is what focuses the field.
		Input.SetKeyUp(KeyCode.Return, true);
		field.gameObject.SendMessage("Update");
		Assert.True(field.isFocused);

		// The leading spaces are dropped, so "  hello" is sent as "Hero: hello".
		field.text = "  hello";
		field.gameObject.SendMessage("MessageInputOnValueChange");
		// The field loses focus before the edit ends. After sending, the text is cleared and the
		// field is focused again for the next message.
		field.DeactivateInputField();
		field.gameObject.SendMessage("MessageInputOnEndEdit");
		Assert.Equal(new[] { "Hero: hello" }, network.messages);
		Assert.Equal("", field.text);
		Assert.True(field.isFocused);
	}

	[Fact]
	public void BlankOrCancelledMessagesAreNotSent() {
		InputField field = Chat(out NetworkManager network);
		// A message of only spaces and an edit ended with wasCanceled are both dropped without
		// sending.
		field.text = "   ";
		field.gameObject.SendMessage("MessageInputOnValueChange");
		field.gameObject.SendMessage("MessageInputOnEndEdit");
		field.text = "bye";
		field.wasCanceled = true;
		field.gameObject.SendMessage("MessageInputOnEndEdit");
		Assert.Empty(network.messages);
	}
}
