/*
 * Copies PlayerMovement's physics and state onto Animator parameters each frame, and sets a
 * "Sitting" flag when the sitting events arrive through EventManager. Update reads the shared
 * rigidbody velocity in the player's local axes, plus intent, force and state flags from
 * PlayerMovement. The "Sitting" flag changes only through onEnterSitting and onExitSitting, never
 * in Update.
 */
using UnityEngine;
using UnityEngine.Events;
using XInputDotNetPure;

public class PlayerAnimations : MonoBehaviour {

	#region GLOBAL VARS
	private UnityAction enterSittingListener;
	private UnityAction exitSittingListener;

	private Animator	playerAnim;
	private PlayerMovement playerMovement;

	#endregion
	#region BASE FUNCTIONS
	void Awake() {
		this.enterSittingListener = new UnityAction(onEnterSitting); // Set the function being referred to (as child)...
		this.exitSittingListener = new UnityAction(onExitSitting); // Set the function being referred to (as child)...
	}
	void OnEnable() {
		EventManager.StartListening("onEnterSitting", new UnityAction(onEnterSitting)); // Begin listening for this event...
		EventManager.StartListening("onExitSitting", new UnityAction(onExitSitting)); // Begin listening for this event...
	}
	void OnDisable() {
		EventManager.StopListening("onEnterSitting", new UnityAction(onEnterSitting)); // Stop all listening to this event...
		EventManager.StopListening("onExitSitting", new UnityAction(onExitSitting)); // Stop all listening to this event...
	}
	void Start () {
		playerAnim = GetComponent<Animator>();
		playerMovement = GetComponent<PlayerMovement>();
	}
	
	// Update is called once per frame
	void Update () {
		// thisRigidBody is assigned in PlayerMovement.Start, so every parameter write is skipped
		// until that has run.
		if(playerMovement.thisRigidBody != null) {
			// InverseTransformDirection turns world velocity into the player's local axes, so z is
			// speed along the facing direction; strafing while facing world forward gives z near 0
			// and a nonzero x.
			float moveForward = transform.InverseTransformDirection(playerMovement.thisRigidBody.velocity).z;
			float moveSide = transform.InverseTransformDirection(playerMovement.thisRigidBody.velocity).x;
			float moveLift = transform.InverseTransformDirection(playerMovement.thisRigidBody.velocity).y;
			playerAnim.SetFloat("ForwardSpeed", moveForward);
			playerAnim.SetFloat("SideSpeed", moveSide);
			playerAnim.SetFloat("LiftSpeed", moveLift);
			playerAnim.SetFloat("ForwardIntent", playerMovement.currentIntent.z);
			playerAnim.SetFloat("SideIntent", playerMovement.currentIntent.x);
			playerAnim.SetFloat("LiftIntent", playerMovement.currentIntent.y);
			playerAnim.SetFloat("ForwardForce", playerMovement.currentForces.z);
			playerAnim.SetFloat("SideForce", playerMovement.currentForces.x);
			playerAnim.SetFloat("LiftForce", playerMovement.currentForces.y);
			playerAnim.SetBool("Grounded", playerMovement.isGrounded);
			// Jumping stays true while flight is primed, so the jump animation holds between the
			// first jump press and the next press that starts flying.
			playerAnim.SetBool("Jumping", (playerMovement.isJumping || playerMovement.isFlyingPrimed));
			playerAnim.SetBool("Flying", playerMovement.isFlying);
			playerAnim.SetBool("FlyingPrimed", playerMovement.isFlyingPrimed);
			playerAnim.SetBool("Sneaking", playerMovement.isSneaking);
			playerAnim.SetBool("Running", playerMovement.isRunning);
		}
	}
	#endregion
	#region CUSTOM FUNCTIONS

	// EVENT TRIGGERS - ListenTo<Bool>
	void onEnterSitting() {
		// Sitting stays set until onExitSitting clears it.
		playerAnim.SetBool("Sitting", true);
	}
	void onExitSitting() {
		playerAnim.SetBool("Sitting", false);
	}
	#endregion
}
