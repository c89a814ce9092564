/*
 * Moves the player's parent transform with its own kinematics instead of a rigidbody. Update turns
 * keyboard keys and the static touch flags into a move direction and advances the jump state on
 * press and release. FixedUpdate applies friction, walking, jumping and gravity, moves through
 * OverlapAreaCollision, clamps to the level bounds, then completes the jump state. A jump pressed
 * in the air away from the ground asks the PlatformController for a platform instead. Level
 * settings set ice friction or start a fire-ground death timer, and Dead stops input.
 */
using UnityEngine;
using System.Collections;
using System;

[ RequireComponent (typeof (Animator)) ]
public class PlayerMovement : MonoBehaviour {

	private float maxYOnCollision = 0;
	
	//movement bindings
	public static bool       rightPressed    = false;
	public static bool       leftPressed     = false;
	public static bool       jumpKeyDown     = false;
	public static bool       jumpKeyUp       = false;
	private float            friction        = 1;

	private float            moveSpeed;
	private float            jumpSpeed;

    [HideInInspector]
	public Vector3           velocity;
	
	[Range(-10f, -50f)]
	public float             maxFallSpeed;

	[HideInInspector]
	public Vector3           moveDirection   = Vector3.zero;
	private bool             closeToGround;
	private bool             dead;

	[HideInInspector]
	public Rect              levelBounds;
	
	private float            fireWorldDeathTimer;
	private float            fireGroundDuration = 5.0f;

	[HideInInspector]
	public moveDirections    md               = moveDirections.None;

	[HideInInspector]
	public jumpStates        js;

	[SerializeField]
	private float            jumpDistance = 0.75f;
	[SerializeField]
	private float            timeToMoveInX = 1.5f;
    [SerializeField]
    private float            jumpBoost = 1.6f;

	private LayerMask               groundedLayer;
	private static PlatformController platformController;
	
	[SerializeField]
	private Transform               platformSpawn;
	private Transform               myTransform;

	[SerializeField]
	private Transform               platformCheck1;
	[SerializeField]
	private Transform               platformCheck2;
	
	private AudioSource             myAudio;
	private Animator                animator;

    OverlapAreaCollision collisionDetection = new OverlapAreaCollision();
		
	// Use this for initialization
	void Awake()
	{
        // A bitmask covering both GroundLayer and Platform, used for both the grounded collision
        // and the near-ground check.
        groundedLayer = (1 << LayerMask.NameToLayer("GroundLayer") | 1 << LayerMask.NameToLayer("Platform"));

		// The parent is the object that moves, so the whole player hierarchy translates together.
		myTransform = transform.parent;
		animator = myTransform.GetComponentInChildren<Animator>();

		CalculateSpeeds();

		collisionDetection.Init (GetComponent<BoxCollider2D>(), groundedLayer);

		// These flags are static and outlive the scene, so they are cleared for each new player.
		jumpKeyDown = leftPressed = rightPressed = false;

		// A copy of the camera's level rect taken once at Awake; later changes to
		// CameraScript.levelRect are not seen.
		levelBounds = new Rect(CameraScript.levelRect.xMin, CameraScript.levelRect.yMin, CameraScript.levelRect.width, CameraScript.levelRect.height);
		myAudio = GetComponent<AudioSource>();
	}

    private void OnEnable()
    {
        Events.ObjectSpawnedEvent += new PXObjectSpawnedDelegate(Events_ObjectSpawnedEvent);
        Events.LevelSettingsEvent += new PXLevelSettingsEvent(Events_LevelSettings);
		AudioManager.instance.RegisterAudioSource(myAudio);
    }

    private void OnDisable()
    {
        Events.ObjectSpawnedEvent -= new PXObjectSpawnedDelegate(Events_ObjectSpawnedEvent);
        Events.LevelSettingsEvent -= new PXLevelSettingsEvent(Events_LevelSettings);
        AudioManager.instance.DeregisterAudioSource(myAudio);
    }
    
    private void Events_ObjectSpawnedEvent(ObjectTypes type, GameObject gameObject)
    {
        switch (type)
        {
            case ObjectTypes.PlatformController:
                // Static, so it stays set for later player instances that miss the spawn event.
                platformController = gameObject.GetComponent<PlatformController>();
                break;
        }
    }

    private void Events_LevelSettings(LevelSettings levelSettings)
    {
        switch (levelSettings.typeOfLevel)
        {
            case LevelSettings.LevelType.SURFACE:
                break;
            case LevelSettings.LevelType.CAVE:
                break;
            case LevelSettings.LevelType.ICE:
                // Only ice levels change friction. The default 1 gives full grip; lower values
                // make walking speed build up and die away over several steps.
                friction = levelSettings.friction;
                break;
            case LevelSettings.LevelType.FIRE:
                fireGroundDuration = levelSettings.durationUntilDeath;
                // The coroutine runs for as long as this object lives.
                StartCoroutine(FireWorldGroundCheck());
                break;
        }
    }

    
	// Update is called once per frame
	void Update () {
		if(!dead)
		{
			//Keyboard Input
			if(Input.GetKey("a") || Input.GetKey(KeyCode.LeftArrow) || leftPressed)
				md = moveDirections.Left;
			
			if(Input.GetKey("d") || Input.GetKey(KeyCode.RightArrow) || rightPressed)
				md = moveDirections.Right;
			
			// Holding both directions cancels out to None, overriding the two checks above.
			if(Input.GetKey("a") || Input.GetKey(KeyCode.LeftArrow) || leftPressed)
			{
				if(Input.GetKey("d") || Input.GetKey(KeyCode.RightArrow) || rightPressed)
					md = moveDirections.None;
			}
			
			if(!Input.GetKey("a") && !Input.GetKey(KeyCode.LeftArrow) && !leftPressed &&
			   !Input.GetKey("d") && !Input.GetKey(KeyCode.RightArrow) && !rightPressed)
			{
				md = moveDirections.None;
			}

			// The jump cycle: a press moves None to Down, FixedUpdate turns Down into Stay, a
			// release moves Stay to Up, and FixedUpdate turns Up back into None. Touch flags are
			// cleared once consumed.
			if(js == jumpStates.Stay)
			{
				if(Input.GetKeyUp(KeyCode.Space) || jumpKeyUp)
				{
					js = jumpStates.Up;
					jumpKeyUp = false;
				}
			}
			if(js == jumpStates.None)
			{
				if(Input.GetKeyDown(KeyCode.Space) || jumpKeyDown)
				{
					js = jumpStates.Down;
					jumpKeyDown = false;
				}
			}
		}

		HandleAnimation();
	}

	private void HandleAnimation()
	{
		animator.SetBool("idle", md == moveDirections.None && collisionDetection.grounded);
		animator.SetBool("falling", moveDirection.y < 0 && !collisionDetection.grounded);
		animator.SetBool("jumping", moveDirection.y > 0 && !collisionDetection.grounded);
		animator.SetBool("grounded", collisionDetection.grounded);
	}

	private void CalculateSpeeds()
	{
		//Move speed
		moveSpeed = (jumpDistance / timeToMoveInX);
		// With jumpDistance 0.75 and timeToMoveInX 1.5, moveSpeed is 0.5 per second. With gravity
		// -9.81, jumpSpeed is 9.81 × 1.5 / 2 = 7.3575, so the rise takes about 0.75 s and the
		// whole arc about 1.5 s under the 9.81 applied in FixedUpdate.
		jumpSpeed = Mathf.Abs(Physics2D.gravity.y) * timeToMoveInX / 2;
	}

	void OnDrawGizmos()
	{	
		// Platform overlap debug
		Gizmos.color = Color.green;
		// Outlines the area between platformCheck1 and platformCheck2 that FixedUpdate tests for
		// closeToGround.
		Gizmos.DrawLine(platformCheck1.position, new Vector3(platformCheck2.position.x, platformCheck1.position.y, platformCheck2.position.z));
		Gizmos.DrawLine(platformCheck1.position, new Vector3(platformCheck1.position.x, platformCheck2.position.y, platformCheck2.position.z));
		Gizmos.DrawLine(platformCheck2.position, new Vector3(platformCheck1.position.x, platformCheck2.position.y, platformCheck2.position.z));
		Gizmos.DrawLine(platformCheck2.position, new Vector3(platformCheck2.position.x, platformCheck1.position.y, platformCheck2.position.z));
				
		if(platformSpawn)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(platformSpawn.position + new Vector3(-0.5f, 0), platformSpawn.position + new Vector3(0.5f, 0));
		}
		
		if(collisionDetection != null)
			collisionDetection.OnDrawGizmos();
	}
	
	// All the physics is done in fixed update
	void FixedUpdate() {
		
		//Check if the player is close to the ground, invoke event with the result
		closeToGround = Physics2D.OverlapArea(platformCheck1.position, platformCheck2.position, groundedLayer) != null ? true : false;
        // Sent every physics step, not only on change.
        JumpPlatformButton.PlayerGrounded.Invoke(closeToGround);

		// ApplyJump runs only when grounded, so a press in the air near no ground spawns a
		// platform instead; a press close to the ground does nothing.
		if(js == jumpStates.Down && !collisionDetection.grounded && !closeToGround)
			SpawnPlatform();
		
		//Handle the player input
		if(collisionDetection.grounded)
		{
			// Clears the remembered ceiling height on landing; 0 means none is recorded.
			maxYOnCollision = 0;
			
			moveDirection.y = 0;
			
			// Adjust x values if player isn't giving input
			moveDirection.x = Mathf.Abs(moveDirection.x) < 0.0001f || collisionDetection.collidingWithPlatform ? 0 : 
				(md == moveDirections.Left && moveDirection.x < 0 || md == moveDirections.Right && moveDirection.x > 0) ? moveDirection.x : moveDirection.x * (1 - friction);
			
			// By this point x has been zeroed if tiny or on a platform, kept if already moving the
			// held way, or else scaled by 1 - friction. With friction 0.2, a speed of 0.5 drops to
			// 0.4; with the default 1 it stops at once.
			if(md == moveDirections.Right) MoveRight();
			if(md == moveDirections.Left) MoveLeft();
			// Holding jump while walking on the ground jumps again each time the player lands.
			if(js == jumpStates.Down || (js == jumpStates.Stay && md != moveDirections.None)) ApplyJump();
		}

		// Apply gravity
		moveDirection = new Vector2(moveDirection.x, moveDirection.y - 9.81f * Time.fixedDeltaTime);
		// maxFallSpeed is negative, so this caps the fall speed. Gravity here is a fixed 9.81 per
		// second, not Physics2D.gravity.
		moveDirection.y = moveDirection.y < maxFallSpeed ? maxFallSpeed : moveDirection.y;
        
		// Move returns the displacement allowed after collisions; the public velocity holds it per
		// step, not per second.
		Vector2 velocity = collisionDetection.Move(moveDirection * Time.fixedDeltaTime);
		this.velocity = velocity;

		myTransform.Translate(velocity, Space.World);
        
		//Clamp the players position within the level bounds
		Vector2 playerPos = new Vector2();
		// x is clamped on both sides, but y only at the top, so the player can fall below the
		// bounds and reach the pit check.
		playerPos.x = Mathf.Clamp(myTransform.position.x, levelBounds.xMin, levelBounds.xMax);
		playerPos.y = myTransform.position.y > levelBounds.yMax ? levelBounds.yMax : myTransform.position.y;
		myTransform.position = playerPos;

		// Velocity canceling, when you hit something above you
		if(collisionDetection.collidingAbove && maxYOnCollision == 0)
			maxYOnCollision = myTransform.position.y;

		if(!collisionDetection.collidingAbove && maxYOnCollision != 0 && moveDirection.y > 0) // Case where we're still going up, but collision went away (through platform)
		{
			moveDirection.y = 0;
			myTransform.position = new Vector3(myTransform.position.x, maxYOnCollision, myTransform.position.z);
		}
		
		// Very conscious logic, state machine things basically
		if(js == jumpStates.Down)
			js = jumpStates.Stay;
		// Transitions happen after the physics step, so each press is Down for exactly one
		// FixedUpdate.
		if(js == jumpStates.Up)
			js = jumpStates.None;
		
		// Checks if the player has fallen down a pit
		if(myTransform.position.y < levelBounds.yMin - 10)
            GetComponentInParent<Player>().KillPlayer(false);
        
	}
	
	private void MoveRight()
	{
		ApplyMove(moveSpeed);
	}

	private void MoveLeft()
	{
		ApplyMove(-moveSpeed);
	}

	private void ApplyMove(float xSpeed)
	{
		// Friction scales the acceleration except on platforms. With friction 0.2 and moveSpeed
		// 0.5, each step adds 0.1 until the cap below stops it at 0.5.
		moveDirection.x += xSpeed * (!collisionDetection.collidingWithPlatform ? friction : 1);

		if((Mathf.Sign(xSpeed) == 1 && moveDirection.x > xSpeed) || (Mathf.Sign(xSpeed) == -1 && moveDirection.x < xSpeed)) // Dont let movement speed scale with friction
			moveDirection.x = xSpeed;

		Flip(Mathf.Sign(xSpeed));
	}
    private void ApplyJump()
    {
        moveDirection.y = jumpSpeed;
        // The boost applies only at exactly full speed, which the cap in ApplyMove produces: 0.5 ×
        // 1.6 = 0.8 at takeoff. x is not damped in the air, and the cap brings it back to 0.5 on
        // landing.
        moveDirection.x *= (Mathf.Abs(moveDirection.x) == moveSpeed) ? jumpBoost : 1.0f;
        myAudio.Play();
    }

	private void SpawnPlatform()
	{
		if(platformController)
			platformController.SpawnPlatform(platformSpawn);
		else Debug.Log ("No controller");
	}

	private void Flip(float direction)
	{
		// An x scale of ±1 mirrors the animated child to face the move direction.
		animator.gameObject.transform.localScale = new Vector3(direction, 1, 1);

	}

	private IEnumerator FireWorldGroundCheck()
	{
		MaterialLerp playerMaterialLerp = transform.parent.GetComponentInChildren<MaterialLerp>();
		
		fireWorldDeathTimer = 0.0f;
		while(true)
		{
			// The timer resets in the air or on a platform and only adds up while standing on
			// ground. With a duration of 5, five seconds of ground contact kill the player, and
			// the gradient fraction goes from 0 to 1 over that time.
			if(!collisionDetection.grounded || collisionDetection.collidingWithPlatform)
				fireWorldDeathTimer = 0.0f;
			else
			{
				fireWorldDeathTimer += Time.deltaTime;
				if(fireWorldDeathTimer > fireGroundDuration)
					GetComponentInParent<Player>().KillPlayer ();
			}
			playerMaterialLerp.SetGradient(fireWorldDeathTimer / fireGroundDuration);
			yield return null;
		}
	}

	public void Dead()
	{
		// Only input reading stops; FixedUpdate keeps applying gravity and movement.
		dead = true;
		md = moveDirections.None;
	}

	public enum jumpStates
	{
		None,
		Down,
		Stay,
		Up
	}

	public enum moveDirections
	{
		Right,
		Left,
		None
	}
}
