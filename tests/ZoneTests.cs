/*
 * Tests the scene's zone components by building objects with the SceneTest helpers and calling
 * Unity message handlers directly through SendMessage. Start, Update and FixedUpdate are never
 * left to the engine, so the order of the sends in each test is what drives the components. The
 * assertions check global render settings, renderer flags, transforms, the loaded level and
 * rigidbody velocities.
 */
using UnityEngine;
using Xunit;

public class ZoneTests : SceneTest {

	[Fact]
	public void CameraLeavingTheWaterBelowItsSurfaceSwitchesToUnderwater() {
		// Fog is turned off and its colour set to white first, so the final assertions can show
		// that surfacing puts back exactly these values.
		RenderSettings.fog = false;
		RenderSettings.fogColor = new Color(1, 1, 1, 1);
		GameObject player = Player();
		Collider camera = GameObject.Find("Main Camera").GetComponent<Collider>();
		GameObject water = Active(Make("Water", null, typeof(UnderwaterTrigger)));
		water.transform.position = new Vector3(0, 5, 0);

		// The player's own collider leaving the water must not start swimming; only the camera's
		// exit is judged against the surface.
		water.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
		Assert.False(player.GetComponent<PlayerMovement>().isSwimming);
		// At y 4 the camera is below the water at y 5, so its exit counts as going under. The
		// Update sent to the camera then applies the fog, swimming and gravity changes.
		camera.transform.position = new Vector3(0, 4, 0);
		water.SendMessage("OnTriggerExit", camera);
		camera.gameObject.SendMessage("Update");
		Assert.True(RenderSettings.fog && player.GetComponent<PlayerMovement>().isSwimming);
		Assert.Equal(new Color(0, 0.4f, 0.7f, 0.6f), RenderSettings.fogColor);
		Assert.False(player.GetComponent<Rigidbody>().useGravity);

		// At y 6 the camera is above the surface, so the same exit and Update undo every change.
		camera.transform.position = new Vector3(0, 6, 0);
		water.SendMessage("OnTriggerExit", camera);
		camera.gameObject.SendMessage("Update");
		Assert.False(RenderSettings.fog || player.GetComponent<PlayerMovement>().isSwimming);
		Assert.Equal(new Color(1, 1, 1, 1), RenderSettings.fogColor);
		Assert.True(player.GetComponent<Rigidbody>().useGravity);
	}

	[Fact]
	public void GoingUndergroundShowsOnlyTheUndergroundAsItBegan() {
		Active(Make("EventManager", null, typeof(EventManager)));
		Renderer[] renderers = new Renderer[3];
		string[] tags = { "UnderGround", "UnderGround", "AboveGround" };
		for (int i = 0; i < 3; i++) {
			GameObject part = Make("Part " + i, null, typeof(Renderer));
			part.tag = tags[i];
			renderers[i] = Active(part).GetComponent<Renderer>();
		}
		// Part 1 begins hidden. The expected result below keeps it hidden even though it is tagged
		// UnderGround, which is what "as it began" means.
		renderers[1].enabled = false;
		GameObject zones = Make("Zones", null, typeof(SceneSelectiveRendering));
		Set(zones.GetComponent<SceneSelectiveRendering>(), "selectiveRenderingOn", true);
		Active(zones).SendMessage("Start");
		GameObject entrance = Active(Make("CaveEntrance", null, typeof(UndergroundTrigger)));
		Collider camera = Active(Make("Main Camera", null, typeof(Collider))).GetComponent<Collider>();

		// With the camera at y -1 only part 0 is shown. At y 1 only the above-ground part 2 is
		// shown.
		camera.transform.position = new Vector3(0, -1, 0);
		entrance.SendMessage("OnTriggerExit", camera);
		Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(renderers, r => r.enabled));

		camera.transform.position = new Vector3(0, 1, 0);
		entrance.SendMessage("OnTriggerExit", camera);
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(renderers, r => r.enabled));
	}

	[Fact]
	public void PortalMovesAnEnteringColliderPastItOnItsAxisUnlessExcluded() {
		GameObject portal = Active(Make("Portal", null, typeof(ColliderPortal)));
		portal.transform.position = new Vector3(1, 1, 1);
		Collider rock = Active(Make("Rock", null, typeof(Collider))).GetComponent<Collider>();
		Vector3[] axes = { new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1) };

		for (int axis = 0; axis < 3; axis++) {
			Set(portal.GetComponent<ColliderPortal>(), "displacementAxis", (ColliderPortal.DisplacementAxis)axis);
			// Take the x axis with the portal at (1,1,1): the rock enters at (1.5,1,1) and lands
			// at (-1.5,1,1). Entering again sends it back to (1.5,1,1).
			rock.transform.position = portal.transform.position + axes[axis] * 0.5f;
			portal.SendMessage("OnTriggerEnter", rock);
			Assert.Equal(portal.transform.position + axes[axis] * -2.5f, rock.transform.position);
			portal.SendMessage("OnTriggerEnter", rock);
			Assert.Equal(portal.transform.position + axes[axis] * 0.5f, rock.transform.position);
		}

		// The z axis is still selected from the last loop pass, and a collider named Main Camera
		// stays where it is.
		rock.name = "Main Camera";
		portal.SendMessage("OnTriggerEnter", rock);
		Assert.Equal(portal.transform.position + axes[2] * 0.5f, rock.transform.position);
	}

	[Fact]
	public void ScenePortalLoadsItsSceneOnlyWithAPlayerNear() {
		GameObject portal = Active(Make("ScenePortal", null, typeof(PortalToScene)));
		portal.GetComponent<PortalToScene>().targetScene = 2;
		GameObject player = Make("PlayerController", null, typeof(Collider));
		player.tag = "Player";
		// At z 25 nothing loads, but at z 15 scene 2 loads and the portal object reads as
		// destroyed.
		Active(player).transform.position = new Vector3(0, 0, 25);

		portal.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.Equal(0, Application.loadedLevel);
		player.transform.position = new Vector3(0, 0, 15);
		portal.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(portal);
	}

	[Fact]
	public void AttractorPullsTheBodiesWithinItsRadius() {
		GameObject planet = Active(Make("Planet", null, typeof(Rigidbody), typeof(AttractedTo)));
		planet.GetComponent<AttractedTo>().attractedTo = planet;
		GameObject near = Active(Make("Near", null, typeof(Rigidbody), typeof(Collider)));
		near.transform.position = new Vector3(2, 0, 0);
		GameObject far = Active(Make("Far", null, typeof(Rigidbody), typeof(Collider)));
		far.transform.position = new Vector3(6, 0, 0);
		Active(Make("Ground", null, typeof(Collider))).transform.position = new Vector3(0, -1, 0);

		// The near body at distance 2 gets velocity (-10,0,0), toward the planet. The far body at
		// 6 is outside the radius and stays still.
		planet.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(-10, 0, 0), near.GetComponent<Rigidbody>().velocity);
		Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
	}
}
