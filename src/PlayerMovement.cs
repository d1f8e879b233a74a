using UnityEngine;
using XInputDotNetPure;
using UnityEngine.Events;

/// <summary>
/// Turns axis input into state flags each frame and into physics forces each fixed step; water,
/// ground and collision events switch state.
/// </summary>
public class PlayerMovement : MonoBehaviour {

#region GLOBAL VARS
	private UnityAction enterWaterListener;
	private UnityAction exitWaterListener;
	private UnityAction enterGroundListener;
	private UnityAction exitGroundListener;
	private UnityAction enterImminentCollision;
	private UnityAction exitImminentCollision;

	public bool 	canFly = false;
	public bool 	isRunning = false;
	public bool 	isSneaking = false;
	public bool 	isFlying = false;
	public bool		isSwimming = false;
	public bool 	isJumping = false;
	public bool 	isFlyingPrimed = false;

	public float 	currentMagnitude;
	
	public Vector3 	currentVelocity;
	public Vector3  currentIntent;
	public Vector3  currentForces;
	public Vector3  currentInput;
	public Rigidbody thisRigidBody;

	private Vector3 lastPosition;
	private float 	normalDrag;
	private Vector3 lastInput;

	public float walkSpeedMax = 3.0f;
	public float runSpeedMax = 10.0f;
	public float sneakSpeedMax = 1.0f;
	public float flySpeedMax = 15.0f;

	public float movementForce = 60.0f; // Normal Force
	public float flyForce = 80.0f;

	public float jumpSpeed = 10.0f; // Jumping Instantaneously

	public bool verticalStabilize = true;

	private float movementFrequency = 1.0f;
	private float movementStopDrag = 4.0f;
	private float jumpFrequency = 0.5f;
	#endregion
	#region BASE FUNCTIONS

	public bool isGrounded = true;

	void Awake() {
		this.enterImminentCollision = new UnityAction(onEnterImminentCollision); // Set the function being referred to (as child)...
		this.exitImminentCollision = new UnityAction(onExitImminentCollision); // Set the function being referred to (as child)...
		
		this.enterWaterListener = new UnityAction(onEnterWater); // Set the function being referred to (as child)...
		this.exitWaterListener = new UnityAction(onExitWater); // Set the function being referred to (as child)...
		
		this.enterGroundListener = new UnityAction(onEnterGround); // Set the function being referred to (as child)...
		this.exitGroundListener = new UnityAction(onExitGround); // Set the function being referred to (as child)...
	}
	void OnEnable() {
		EventManager.StartListening("onEnterImminentCollision", enterImminentCollision); // Begin listening for this event...
		EventManager.StartListening("onExitImminentCollision", exitImminentCollision); // Begin listening for this event...
		
		EventManager.StartListening("onEnterWater", enterWaterListener); // Begin listening for this event...
		EventManager.StartListening("onExitWater", exitWaterListener); // Begin listening for this event...
		
		EventManager.StartListening("onGrounded", enterGroundListener); // Begin listening for this event...
		EventManager.StartListening("onExitGround", exitGroundListener); // Begin listening for this event...
	}
	void OnDisable() {
		EventManager.StopListening("onEnterImminentCollision", enterImminentCollision); // Stop all listening to this event...
		EventManager.StopListening("onExitImminentCollision", exitImminentCollision); // Stop all listening to this event...
		
		EventManager.StopListening("onEnterWater", enterWaterListener); // Stop all listening to this event...
		EventManager.StopListening("onExitWater", exitWaterListener); // Stop all listening to this event...
		
		EventManager.StopListening("onGrounded", enterGroundListener); // Stop all listening to this event...
		EventManager.StopListening("onExitGround", exitGroundListener); // Stop all listening to this event...
	}

	void Start () {
		thisRigidBody = GetComponent<Rigidbody>();
		// The inspector drag is kept so ApplyDrag can restore it after braking.
		normalDrag = thisRigidBody.drag;

		lastInput = Vector3.zero;
		currentInput = Vector3.zero;
		currentMagnitude = 0.0f;
	}

	void Update () {
		// Tilt is cleared before the frame's input is read, so the body stays upright even while
		// physics pushes it over.
		VerticalStabilize();
		lastPosition = transform.position;

		currentInput = GetInputVector();
		SetStateFlags(currentInput);
		SetCurrentIntent(currentInput);
		
		currentVelocity = thisRigidBody.velocity;
		currentMagnitude = thisRigidBody.velocity.magnitude;
	}

	void FixedUpdate () {
		// Drag is set before forces so this step's impulse already meets the braking drag.
		ApplyDrag(currentInput);
		ApplyMovementForce(currentInput);
		ApplyJumpForce(currentInput);
		// lastInput must be stored after ApplyMovementForce, which compares against the previous
		// step's input.
		lastInput = currentInput;
		
		// Apply gravity forces when necessary
		if (thisRigidBody.useGravity) {
			// Added relative to the body, so gravity follows the character's local down; stronger
			// while useGravity is on too.
			thisRigidBody.AddRelativeForce(Physics.gravity, ForceMode.Acceleration);
		}
	}
	#endregion
	#region CUSTOM FUNCTIONS
	// Get a vector based off of the user's input
	private Vector3 GetInputVector() {
		Vector3 input_vector = Vector3.zero;

		// Axes are copied as they are, so analog values between -1 and 1 pass through unscaled.
		if (Input.GetAxis("Horizontal") != 0) { // Left & Right
			input_vector.x = Input.GetAxis("Horizontal");
		}
		if (Input.GetAxis("Jump") != 0) { // Up & Down
			input_vector.y = Input.GetAxis("Jump");
		}
		if (Input.GetAxis("Vertical") != 0) { // Forwards & Backwards
			input_vector.z = Input.GetAxis("Vertical");
		}
		return input_vector;
	}

	// Calculate the current force and apply it to the Rigidbody
	private void ApplyMovementForce(Vector3 input_vector) {
		// Movement
		if (input_vector.x != 0.0f || input_vector.z != 0.0f)
		{
			Vector3 current_force = input_vector; // Copy the variable so that the reference isn't actually edited...
			current_force.y = 0.0f; // Take the Gravity off of this vector...
			if (isFlying) {
				current_force *= flyForce; // Magnitui!
			} else {
				current_force *= movementForce; // Standard
			}
			// The first step of a press gets the full impulse, e.g. 60 walking; held keys get 60 *
			// 1.0 * 0.02 = 1.2 at a 0.02 s step and are capped by speed.
			if (lastInput.x != 0.0f || lastInput.z != 0.0f) { // Deltatime if they keep the keys pressed...
				current_force *= (movementFrequency * Time.fixedDeltaTime);
				current_force = GetClampedForces(current_force);
			}
			// A zero force leaves the last reported forces in place for the animator.
			if (current_force != Vector3.zero) {
				currentForces.x = current_force.x;
				currentForces.z = current_force.z;
				thisRigidBody.AddRelativeForce(current_force, ForceMode.Impulse);
			}
		}
	}

	private void ApplyJumpForce(Vector3 input_vector) {
		if (input_vector.y != 0.0f) {
			if (isGrounded) {
				// Velocity is replaced, not added, so any horizontal speed is dropped on takeoff.
				thisRigidBody.velocity = new Vector3(0, jumpSpeed, 0); // Normally, I'd want jumps to compound from the current velocity, but this looks better for platforming...
			} else if (isFlying) {
				Vector3 current_force = input_vector; // Copy the variable so that the reference isn't actually edited...
				current_force.x = 0.0f; current_force.z = 0.0f; // Only add movement in the Y position...
				current_force *= movementForce;
				// Lift uses movementForce, not flyForce: 60 * 0.5 * 0.02 = 0.6 per step at a 0.02
				// s step.
				current_force *= (jumpFrequency * Time.fixedDeltaTime); // deltatime...
				currentForces.y = current_force.y;
				thisRigidBody.AddRelativeForce(current_force, ForceMode.Impulse);
			}
		}
	}

	// Apply drag manually when necessary
	private void ApplyDrag(Vector3 input_vector) {
		// Drag
		if (isGrounded && input_vector.x == 0.0f && input_vector.z == 0.0f && currentVelocity.x != 0.0f && currentVelocity.z != 0.0f)
		{
			thisRigidBody.drag = movementStopDrag;
		} else {
			thisRigidBody.drag = normalDrag;
		}
	}

	private Vector3 GetClampedForces(Vector3 current_force) {
		
		float movementMax = walkSpeedMax;
		// Running wins over flying and sneaking when several flags are set.
		if (isRunning) {
			movementMax = runSpeedMax;
		} else if (isFlying) {
			movementMax = flySpeedMax;
		} else if (isSneaking) {
			movementMax = sneakSpeedMax;
		}
		
		// Past the cap the whole push is dropped instead of scaled, so speed can briefly overshoot
		// and then drift down.
		if (thisRigidBody.velocity.magnitude > movementMax) { // Normalize top end...
			current_force = Vector3.zero;
		}
		
		return current_force;
	}

	// Determine which state we're in based on the inputs...
	private void SetStateFlags(Vector3 input_vector) {
		// Conditionals that require us to be on the ground...
		if (isGrounded) {

			// Check running state...
			if (Input.GetAxis("Run") > 0) {
				isRunning = true;
			} else {
				isRunning = false;
			}

			// Check sneaking state...
			if (Input.GetAxis("Sneak") > 0) {
				isSneaking = true;
				isRunning = false;
			} else {
				isSneaking = false;
			}
		}

		// Check the jump state...
		if(isGrounded && input_vector.y > 0.0f) {
			isJumping = true;
			// Fires every frame the jump button is held on the ground.
			EventManager.TriggerEvent("onJump");
		} else if (isGrounded && input_vector.y == 0.0f) {
			isJumping = false;
		} else if(canFly && isJumping && !isFlying && input_vector.y == 0.0f) { // Check the flying state...
			isFlyingPrimed = true;
		} else if (canFly && isFlyingPrimed && input_vector.y != 0.0f) {
			isFlyingPrimed = false;
			isJumping = false;
			isFlying = true;
			EventManager.TriggerEvent("onFlying");
		}
		
		// Cancel sneaks...
		if(isSneaking) {
			// Sneaking never survives leaving the ground, running, jumping or flying.
			if(!isGrounded || isRunning || isJumping || isFlying) {
				isSneaking = false;
			}
		}
	}

	private void VerticalStabilize() {
		if (verticalStabilize) {
			// Reads the quaternion's raw x and z parts, not Euler angles; zeroing them leaves an
			// unnormalized rotation.
			if (transform.rotation.x != 0.0f || transform.rotation.z != 0.0f) {
				Quaternion newRotation = transform.rotation; // Make a copy...
				newRotation.x = 0.0f;
				newRotation.z = 0.0f;
				transform.rotation = newRotation;
			}
		}
	}

	// Scan the current input vector and set the intent based on where we're headed.
	private void SetCurrentIntent(Vector3 input_vector) {
		// Each axis is reduced to -1, 0 or 1, e.g. (0.3, 0, -0.8) becomes (1, 0, -1).
		currentIntent = input_vector;
		if(currentIntent.x > 0){
			currentIntent.x = 1;
		} else if(currentIntent.x < 0){
			currentIntent.x = -1;
		}
		if(currentIntent.y > 0){
			currentIntent.y = 1;
		} else if(currentIntent.y < 0){
			currentIntent.y = -1;
		}
		if(currentIntent.z > 0){
			currentIntent.z = 1;
		} else if(currentIntent.z < 0){
			currentIntent.z = -1;
		}
	}

	// EVENT TRIGGERS - ListenTo<Bool>
	void onEnterImminentCollision() {
		// Continuous detection is kept only while a collision is near, because it costs more than
		// Discrete.
		thisRigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
	}
	void onExitImminentCollision() {
		thisRigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
	}
	void onEnterWater() {
		isSwimming = true;
	}
	void onExitWater() {
		isSwimming = false;
	}
	
	/// <summary>
	/// Landing clears every jump and flight flag, so flight must be re-primed after each touch
	/// down.
	/// </summary>
	void onEnterGround() {
		Debug.Log("Ground Entered");
		isGrounded = true;
		isJumping = false;
		isFlyingPrimed = false;
		isFlying = false;
	}
	
	void onExitGround() {
		Debug.Log("Ground Exited");
		isGrounded = false;
	}
	#endregion
}
