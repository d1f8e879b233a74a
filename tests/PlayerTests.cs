/*
 * Drives a started player from SceneTest.Player by setting input axes, sending Update and
 * FixedUpdate, and raising ground and sitting events through EventManager. The tests check the
 * resulting velocities, forces, drag, rotation and animator values. They also check that TestSetup
 * re-enables the controls and that TriggerSitting moves the player onto a seat and back off it.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest {

	/// <summary>
	/// A frame here is Update and then FixedUpdate, sent only to the player object, so the camera
	/// sphere's scripts do not run.
	/// </summary>
	private static void Frame(GameObject player) {
		Send("Update", player);
		Send("FixedUpdate", player);
	}

	[Fact]
	public void MovementWalksJumpsAndLandsOnTheGroundEvents() {
		GameObject player = Player();
		PlayerMovement movement = player.GetComponent<PlayerMovement>();
		Rigidbody body = player.GetComponent<Rigidbody>();

		Input.SetAxis("Vertical", 1);
		Frame(player);
		// Full forward input from rest is expected to give a z velocity of 60 after one frame.
		Assert.Equal(60, body.velocity.z, 3);

		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Jump", 1);
		Frame(player);
		Assert.True(movement.isJumping);
		// Vertical is back at 0, so only y is non-zero; the expected 10 - 9.81 × 0.02 works out to
		// 9.8038.
		Assert.Equal(new Vector3(0, 10 - 9.81f * 0.02f, 0), body.velocity);

		// isFlying is set by hand so that onGrounded can be seen to clear it together with
		// isJumping.
		EventManager.TriggerEvent("onExitGround");
		Assert.False(movement.isGrounded);
		movement.isFlying = true;
		EventManager.TriggerEvent("onGrounded");
		Assert.True(movement.isGrounded);
		Assert.False(movement.isJumping || movement.isFlying);
	}

	[Fact]
	public void HeldKeysPushOnlyBelowTheSpeedCapOfTheGait() {
		GameObject player = Player();
		PlayerMovement movement = player.GetComponent<PlayerMovement>();
		Rigidbody body = player.GetComponent<Rigidbody>();
		Input.SetAxis("Vertical", 1);
		Frame(player);

		// The first frame's push is overwritten with a z speed of 2. One more frame lifts it to
		// 3.2 and the next adds nothing, so pushing stops at the walking cap.
		body.velocity = new Vector3(0, 0, 2);
		Frame(player);
		Assert.Equal(3.2f, body.velocity.z, 4);
		Frame(player);
		Assert.Equal(3.2f, body.velocity.z, 4);

		// Holding Run raises the cap, and one frame lifts the speed to 4.4.
		Input.SetAxis("Run", 1);
		Frame(player);
		Assert.True(movement.isRunning);
		Assert.Equal(4.4f, body.velocity.z, 4);

		// Sneak overrides Run and clears isRunning, and the 4.4 already reached is left as it is
		// rather than pushed higher.
		Input.SetAxis("Sneak", 1);
		Frame(player);
		Assert.True(movement.isSneaking);
		Assert.False(movement.isRunning);
		Assert.Equal(4.4f, body.velocity.z, 4);
	}

	[Fact]
	public void FlightIsPrimedByReleasingJumpInTheAirAndStartedByPressingItAgain() {
		GameObject player = Player();
		PlayerMovement movement = player.GetComponent<PlayerMovement>();
		movement.canFly = true;

		// The text logged during these frames must mention onFlying.
		string log = Log(() => {
			// The sequence is: jump on the ground, leave the ground, release Jump in the air to
			// prime flight, then press it again to fly.
			Input.SetAxis("Jump", 1);
			Frame(player);
			EventManager.TriggerEvent("onExitGround");
			Input.SetAxis("Jump", 0);
			Frame(player);
			Assert.True(movement.isFlyingPrimed);
			Input.SetAxis("Jump", 1);
			Frame(player);
		});
		Assert.True(movement.isFlying);
		Assert.False(movement.isFlyingPrimed || movement.isJumping);
		Assert.Contains("onFlying", log);
		// The expected upward force works out to 60 × 0.5 × 0.02 = 0.6.
		Assert.Equal(60 * 0.5f * 0.02f, movement.currentForces.y, 4);

		Input.SetAxis("Vertical", 1);
		Frame(player);
		// With flight active, forward input is expected to give a z force of 80.
		Assert.Equal(80, movement.currentForces.z);
	}

	[Fact]
	public void StandingStillBrakesAndTheBodyIsKeptUpright() {
		GameObject player = Player();
		PlayerMovement movement = player.GetComponent<PlayerMovement>();
		Rigidbody body = player.GetComponent<Rigidbody>();
		// With no input held, the expected result is a drag of 4 and a rotation with x and z at
		// zero and y² + w² = 1, so only the turn about the vertical axis is kept.
		body.velocity = new Vector3(1, 0, 1);
		player.transform.rotation = Quaternion.Euler(10, 30, 5);

		Frame(player);
		Assert.Equal(4, body.drag);
		Quaternion upright = player.transform.rotation;
		Assert.Equal((0f, 0f, 1f), (upright.x, upright.z, upright.y * upright.y + upright.w * upright.w));

		// Once input is held, drag must go back to 0, and the intent comes out as (1, 0, -1): 0.3
		// becomes 1 and -0.8 becomes -1.
		Input.SetAxis("Horizontal", 0.3f);
		Input.SetAxis("Vertical", -0.8f);
		Frame(player);
		Assert.Equal(0, body.drag);
		Assert.Equal(new Vector3(1, 0, -1), movement.currentIntent);
	}

	[Fact]
	public void AnimationsFollowTheMovementInTheCharactersOwnFrame() {
		GameObject player = Player();
		Animator animator = player.GetComponent<Animator>();
		// The body is turned 90° about y, yet ForwardSpeed is expected at 60 and SideSpeed at 0,
		// so both the push and the animator values follow the body's own axes.
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Run", 1);

		Frame(player);
		// A second Update comes after the physics step, so the animator values reflect the
		// velocity that FixedUpdate has just set.
		Send("Update", player);
		Assert.Equal(60, animator.GetFloat("ForwardSpeed"), 3);
		Assert.Equal(0, animator.GetFloat("SideSpeed"), 3);
		Assert.Equal(1, animator.GetFloat("ForwardIntent"));
		Assert.Equal(60, animator.GetFloat("ForwardForce"));
		Assert.True(animator.GetBool("Running") && animator.GetBool("Grounded"));

		EventManager.TriggerEvent("onEnterSitting");
		Assert.True(animator.GetBool("Sitting"));
		EventManager.TriggerEvent("onExitSitting");
		Assert.False(animator.GetBool("Sitting"));
	}

	[Fact]
	public void TestSetupSwitchesOnTheControlsThatThenFollowTheMouse() {
		GameObject player = Player();
		Transform sphere = player.transform.Find("CameraSphere");
		Transform camera = sphere.Find("Main Camera");
		// All five controls start disabled, so TestSetup's Start can be seen to enable each one.
		Behaviour[] controls = { player.GetComponent<PlayerMovement>(), player.GetComponent<PlayerMouseLook>(),
			sphere.GetComponent<PlayerMouseLook>(), sphere.GetComponent<MouseZoom>(), camera.GetComponent<Camera>() };
		foreach (Behaviour control in controls) {
			control.enabled = false;
		}

		Active(Make("TestSetup", null, typeof(TestSetup))).SendMessage("Start");
		Assert.All(controls, control => Assert.True(control.enabled));

		Input.SetAxis("Mouse X", 1);
		Input.SetAxis("Mouse Y", 1);
		Input.SetAxis("Mouse ScrollWheel", 0.1f);
		// Only the sphere gets Update. Mouse Y of 1 gives pitch 355, which is -5 wrapped into 0 to
		// 360, Mouse X of 1 gives yaw 5, and a scroll of 0.1 puts the camera at local z 1.
		Send("Update", sphere.gameObject);
		Assert.Equal(355, sphere.localRotation.eulerAngles.x, 3);
		Assert.Equal(5, sphere.localRotation.eulerAngles.y, 3);
		Assert.Equal(1, camera.localPosition.z, 4);
	}

	[Fact]
	public void PlayerInRangeSitsOnAClickAndStandsUpOnMovement() {
		GameObject player = Player();
		// The Collider is on the chair, and the seat child holding TriggerSitting sits 3 units
		// along z at a height of 0.5.
		GameObject chair = Make("Chair", null, typeof(Collider));
		GameObject seat = Make("Seat", chair, typeof(Renderer), typeof(TriggerSitting));
		seat.transform.localPosition = new Vector3(0, 0.5f, 3);
		Send("Start", Active(chair), seat);

		// A click before the player has entered the seat's trigger must not seat anyone.
		seat.SendMessage("OnMouseUpAsButton");
		Assert.False(seat.GetComponent<TriggerSitting>().isSitting);
		seat.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		seat.SendMessage("OnMouseUpAsButton");
		// Sitting disables the movement and look scripts and the chair's collider, puts the player
		// at the seat's position, and sets the animator's Sitting flag.
		Assert.False(player.GetComponent<PlayerMovement>().enabled || player.GetComponent<PlayerMouseLook>().enabled);
		Assert.False(chair.GetComponent<Collider>().enabled);
		Assert.Equal(new Vector3(0, 0.5f, 3), player.transform.position);
		Assert.True(player.GetComponent<Animator>().GetBool("Sitting"));

		// Any movement input seen in the seat's Update stands the player up and undoes each
		// change, leaving the player at z 3.2, which is 0.2 past the seat.
		Input.SetAxis("Horizontal", 1);
		seat.SendMessage("Update");
		Assert.True(player.GetComponent<PlayerMovement>().enabled && player.GetComponent<PlayerMouseLook>().enabled);
		Assert.True(chair.GetComponent<Collider>().enabled);
		Assert.Equal(3.2f, player.transform.position.z, 4);
		Assert.False(player.GetComponent<Animator>().GetBool("Sitting"));
	}
}
