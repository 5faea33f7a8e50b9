/*
 * Runs a 2D platformer character on a CharacterController2D. Input from keyboardController or from
 * outside callers of setMove, setJump and setAction sets flags. Update turns those flags into an
 * integer "State" on the Animator and into a desired velocity. LateUpdate passes that velocity to
 * the controller's move and reads the result back. FixedUpdate samples the ground type and keeps a
 * grabbed box or cart attached. Scripted walks (to a button, to a grab spot, to the door), the
 * death fade and the spawn fade all share fPlayerMoveStunDelay, the animator state and the
 * material's "_Cut" value.
 */
using UnityEngine;
using DynamicLight2D;
using Prime31;

public class CPlayer : MonoBehaviour
{
	[HideInInspector]
	private float normalizedHorizontalSpeed;

    private CharacterController2D _controller;
    private Animator _animator;
    /// <summary>
    /// Built up by processPlayer in Update, used by LateUpdate for the move, then replaced with the
    /// controller's resulting velocity so collisions feed into the next frame.
    /// </summary>
    private Vector3 _velocity;
    /// <summary>
    /// Set to a uniform 0.25 in Awake and reapplied whenever the player is detached from a parent,
    /// so the player keeps this scale after leaving a platform.
    /// </summary>
    private Vector3 _scale;

	public float gravity = -10f;
	public float runSpeed = 1f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	public float jumpHeight = 0.5f;
	
	/// <summary>
	/// Set by setJump and cleared only when processPlayer applies the jump impulse while grounded;
	/// while it is set, landing handling, grabbing and actions are held back.
	/// </summary>
	private bool wantJump;

	[HideInInspector]
	public bool hasKey = false;
	private int iCurrentCheckPointNumber;
    /// <summary>
    /// Caps the turn timer in processPlayerTurn; setAction also uses the same value as the maximum
    /// distance at which a box can be grabbed.
    /// </summary>
    public const float PLAYER_TURN_DELAY = 0.2f;

    public bool isGamePause = false;

    /// <summary>
    /// Integer values written to the Animator's "State" parameter; the animator controller and this
    /// script both read that parameter back to decide transitions.
    /// </summary>
    private class PlayerBehaviorState
    {
        public const int Idle = 0;
        public const int Walk = 1;
        public const int Jump = 2;
        public const int UphillWalk = 3;
        public const int Fall = 4;
        public const int Run = 5;
        public const int PushButton = 6;
        public const int PushLever = 7;
        public const int PullBox = 8;
        public const int PushBox = 9;
        public const int PullBoxIdle = 10;
        public const int PushBoxIdle = 11;
    }

    private bool bMove = false;
    private bool bMoveRight = false;
    /// <summary>
    /// Direction the player faced when the object was grabbed, so the object lies on that side;
    /// moving the same way pushes and the other way pulls.
    /// </summary>
    private bool bCatchObjectDirRight = false;

    private bool bDie = false;
    private bool isSlopJump = false;
    private bool isLanding = false;

    private bool bInDoor = false;
    private bool bMoveToDoor = false;
    private Vector3 doorPosition;

    /// <summary>
    /// Set while setAction walks the player to a trigger's stand point; it blocks move and jump
    /// input until moveToTriggerButton arrives or cancels.
    /// </summary>
    private bool bTriggerPositionMove = false;
    /// <summary>
    /// Set while catchObject slides the player to the grab distance; it blocks input until
    /// processCatch reaches CatchTargetPosition.
    /// </summary>
    private bool bCatchPositionMove = false;


    /// <summary>
    /// Grows by 1.5 times the frame time; processPlayerTurn caps it at PLAYER_TURN_DELAY to blend
    /// the model toward fPlayerTurnAngle, and setting it to 0 restarts a turn.
    /// </summary>
    private float fPlayerTurnDelay;
    private float fPlayerTurnAngle;
    /// <summary>
    /// Negative values mean the player is stunned: Update adds the frame time each frame, and
    /// setMove, setJump and setAction do nothing until it reaches zero. For example,
    /// setPlayerStun(2) sets -2, which blocks input for two seconds.
    /// </summary>
    private float fPlayerMoveStunDelay;

    private float fPlayerWalkTime = 0f;

    private Vector3 initPlayerPosition;
    private Vector3 DiePlayerPosition;
    private Vector3 CatchTargetPosition;

    private GameObject model, cam, touchTriggerObject, catchItem;

    public Material playerMatrial;

    /// <summary>
    /// Value written to the material's "_Cut" property: init starts it at 0.3 and Update lowers it
    /// to 0, while the death and door routines raise it back toward 0.3.
    /// </summary>
    private float fPlayerAlphaCut;
    /// <summary>
    /// init sets this to -10 so the first button press passes setAction's 3-second cooldown check.
    /// </summary>
    private float fButtonPushTime = 0f;

    private GameObject PlayerLightCollider;
    private BoxCollider2D PlayerBoxCollider;
    private CircleCollider2D PlayerBaseBody;

    public AudioClip[] sounds;
    private AudioSource sounder;

    private float fFootStepSoundDelay = 0f;

    /// <summary>
    /// Chooses the sound clips: footsteps use sounds 0, 4, 6 and 2 and landings use sounds 1, 5, 7
    /// and 3 for LAND, METAL, WOOD and WATER; only WATER spawns a particle effect.
    /// </summary>
    private class GroundType
    {
        public const int LAND = 0;
        public const int WATER = 1;
        public const int METAL = 2;
        public const int WOOD = 3;
    }
    private int iGroundType = GroundType.LAND;
    [HideInInspector]
    public int iDeathCount;

    [HideInInspector]
	public bool isRequestHpUI = false;

    public GameObject WaterFootStepEffect_prefab;
    /// <summary>
    /// A fixed pool of 10 water-splash particle systems, created once in Awake and reused by
    /// createFootStepEffect.
    /// </summary>
    private ParticleSystem[] footStepEffect;

    #region Unity Function

    /// <summary>
    /// Caches components and scene objects by name ("Camera", "PlayerLightCollider", "door", and
    /// the children "miriam" and "BaseBody") and subscribes to the controller's collision and
    /// trigger events. It must run before init, because init uses the material, the colliders and
    /// the light collider.
    /// </summary>
    public void Awake() 
	{
        // store a reference to our controller
        _animator = GetComponent<Animator>();
        _controller = GetComponent<CharacterController2D>();

		// listen to some events for illustration purposes
        // character controller event register
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerStayEvent += onTriggerStayEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;

		model = Etc.getChildGameObject(gameObject, "miriam");
		_animator = GetComponent<Animator>();
		cam = GameObject.Find("Camera");

		// The spawn point; init moves the player back here, and z is fixed at -0.2, the same as in
		// setPlayerInitPosition.
		initPlayerPosition = transform.localPosition;
		initPlayerPosition.z = -0.2f;

		sounder = GetComponent<AudioSource>();
		PlayerLightCollider = GameObject.Find("PlayerLightCollider");
		PlayerBoxCollider = GetComponent<BoxCollider2D>();
		
		PlayerBaseBody = Etc.getChildGameObject(gameObject, "BaseBody").GetComponent<CircleCollider2D>();

		doorPosition = GameObject.Find("door").transform.position;

		iDeathCount = 0;

		CheckPoint = 0;

		_scale.Set(0.25f, 0.25f, 0.25f);

        footStepEffect = new ParticleSystem[10];

        for (int a = 0; a < footStepEffect.Length; a++)
        {
            // Every pooled splash starts inactive; createFootStepEffect treats an inactive slot as
            // free.
            footStepEffect[a] = (Instantiate(WaterFootStepEffect_prefab, transform.position, Quaternion.identity) as GameObject).GetComponent<ParticleSystem>();
            footStepEffect[a].gameObject.SetActive(false);
        }
	
		init();
	}

	private void Start()
    {
	}

    #endregion
	/// <summary>
	/// Resets the player for a spawn or respawn: it clears grabbing, scripted walks and death,
	/// returns the player to initPlayerPosition facing right, restarts the fade-in and re-enables
	/// the colliders and light follower that onDie turned off. setMoveCancel runs before bMoveRight
	/// is forced to true.
	/// </summary>
	public void init()
	{
		catchItem = null;

		bTriggerPositionMove = false;
		bCatchPositionMove = false;
		bInDoor = false;
		isLanding = false;
        isSlopJump = false;
		bDie = false;
		isRequestHpUI = false;
		setMoveCancel();
		bMoveRight = true;
		normalizedHorizontalSpeed = 0;

		transform.localPosition = initPlayerPosition;

		fPlayerMoveStunDelay = 0f;

		fButtonPushTime = -10f;
		

		// 1 is already past PLAYER_TURN_DELAY, so processPlayerTurn shows the full angle at once:
		// 90 × 0.2 × 5 = 90 degrees.
		fPlayerTurnDelay = 1f; // max over.
		fPlayerTurnAngle = 90f; // default right.

		fPlayerAlphaCut = 0.3f;
		playerMatrial.SetFloat("_Cut", fPlayerAlphaCut);

		PlayerLightCollider.GetComponent<CFollowTarget>().enabled = true;
		PlayerBoxCollider.enabled = true;
		PlayerBaseBody.enabled = true;
	}

	/// <summary>
	/// Ground sampling and grab handling run on the physics step; both stop while dead or paused.
	/// </summary>
	public void FixedUpdate()
    {
		if(bDie)
		{
			return;
		}

        if (isGamePause)
        {
            return;
        }

		checkGroundType();
        processCatch();
    }
	
	// the Update loop contains a very simple example of moving the character around and controlling the animation
	public void Update()
	{
        if (isGamePause)
        {
            return;
        }

		// The stun timer advances even after death but not while the game is paused.
		fPlayerMoveStunDelay += Time.deltaTime;

		if(bDie)
		{
			return;
		}

		if(fPlayerAlphaCut > 0f)
		{
			// The fade runs at 0.5 per second, so the starting 0.3 reaches 0 in 0.6 seconds.
			fPlayerAlphaCut -= Time.deltaTime * 0.5f;
			if(fPlayerAlphaCut < 0f)
			{
				fPlayerAlphaCut = 0f;
			}
			playerMatrial.SetFloat("_Cut", fPlayerAlphaCut);
		}

		// The keyboard stands in for the touch pad only while no finger is down, so it does not
		// cancel a touch move.
		if (Input.touchCount == 0)
			keyboardController();
		// The order matters: processPlayer sets animation and velocity first, then the turn blend
		// and the scripted walks move the transform directly, and the door fade runs last.
		processPlayer();
		processPlayerTurn();
		moveToTriggerButton();
		processMoveToDoor();
		processInDoorAnimation();
    }

	public void LateUpdate() 
	{
		if(bDie)
		{
			return;
		}

        if (isGamePause)
        {
            return;
        }

        // The only call to move each frame; isSlopJump is true only on the frame a jump starts
        // going up a slope.
        _controller.move(_velocity * Time.deltaTime, isSlopJump);

		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;

		if(catchItem) 
		{
			// A held cart has its y pinned to its CFixedPosition height after the player moves, so
			// carrying it cannot lift or drop it.
			if(catchItem.tag == "MOVING_CART") 
			{
				CFixedPosition _script = catchItem.GetComponent<CFixedPosition>();
				catchItem.transform.position = new Vector3(catchItem.transform.position.x, _script.fFixedPositionY);
			}
		}
	}

	/// <summary>
	/// Advances the per-frame movement model in this order: landing effects, animation state from
	/// movement, the jump impulse, horizontal smoothing and gravity. It reads flags set by the
	/// input methods and writes only _velocity and the animator; the actual move happens in
	/// LateUpdate.
	/// </summary>
	private void processPlayer()
	{

        if (_controller.isGrounded)
        {
            if (!wantJump)
            {
                int s = _animator.GetInteger("State");
                // Landing from Jump or Fall switches to Run or Idle and plays the landing clip and
                // effect for the current ground type.
                if (s == PlayerBehaviorState.Jump || s == PlayerBehaviorState.Fall)
                {
					if(bMove)
					{
						_animator.SetInteger("State", PlayerBehaviorState.Run);
					}
					else
					{
						_animator.SetInteger("State", PlayerBehaviorState.Idle);
					}

					switch(iGroundType)
					{
						default :
							sounder.PlayOneShot(sounds[1]);
							break;
						
						case GroundType.METAL :
							sounder.PlayOneShot(sounds[5]);
							break;
						
						case GroundType.WOOD :
							sounder.PlayOneShot(sounds[7]);
							break;
						
						case GroundType.WATER :
							sounder.PlayOneShot(sounds[3]);
							break;
					}

					createFootStepEffect(iGroundType);
                }
				else if(isLanding)
				{
					switch(iGroundType)
					{
						default :
							sounder.PlayOneShot(sounds[1]);
							break;
						
						case GroundType.METAL :
							sounder.PlayOneShot(sounds[5]);
							break;
						
						case GroundType.WOOD :
							sounder.PlayOneShot(sounds[7]);
							break;
						
						case GroundType.WATER :
							sounder.PlayOneShot(sounds[3]);
							break;
					}

					isLanding = false;
				}
            }

            // reset our _velocity.y
            _velocity.y = 0;
        }
		else if(!wantJump && !catchItem)
		{
			// Falling faster than 1.7 units per second without being in Jump or Fall marks a
			// landing, so stepping off a ledge still makes a landing sound.
			if(_velocity.y < -1.7f)
			{
				int s = _animator.GetInteger("State");
				if(s != PlayerBehaviorState.Jump && s != PlayerBehaviorState.Fall)
				{
					isLanding = true;
				}
			}

			// Only with gravity weaker than -5 does falling switch the animation to Fall here;
			// with the default of -10 this branch is skipped.
			if((gravity > -5f) && (_velocity.y < 0f)) {
				int s = _animator.GetInteger("State");
				if(s != PlayerBehaviorState.Jump && s != PlayerBehaviorState.Fall)
				{
					_animator.SetInteger("State", PlayerBehaviorState.Fall);
				}
			}
		}

		if (bMove && !bDie) 
		{
			normalizedHorizontalSpeed = bMoveRight ? 1 : -1;
			// While holding an object, the speed is halved: 1 becomes 0.5 to the right or -0.5 to
			// the left.
			normalizedHorizontalSpeed *= catchItem ? 0.5f : 1f;

			int s = _animator.GetInteger("State");
			// On an upward slope, Walk or Run becomes UphillWalk at half speed; leaving the slope
			// turns UphillWalk back into Walk at full speed.
			if(_controller.isUpSlope()) 
			{
				switch(s)
				{
					case PlayerBehaviorState.Walk :
					case PlayerBehaviorState.Run :

						_animator.SetInteger("State", PlayerBehaviorState.UphillWalk);
						runSpeed = 0.5f;
						break;

					default :
						break;
				}
			}
			else
			{
				if(s == PlayerBehaviorState.UphillWalk) 
				{
					_animator.SetInteger("State", PlayerBehaviorState.Walk);
					runSpeed = 1f;
				}
			}

			if(s == PlayerBehaviorState.Walk) 
			{
				// Walk becomes Run once the walk time passes 0.05 seconds; setMoveCancel resets
				// that time only when the player is free, grounded and not jumping.
				fPlayerWalkTime += Time.deltaTime;
				if(fPlayerWalkTime > 0.05f)
				{
					_animator.SetInteger("State", PlayerBehaviorState.Run);
					runSpeed = 1f;
				}
			}
			else if(s == PlayerBehaviorState.Run) 
			{
				runSpeed = 1f;
			}
		} 	
		else 
		{
			normalizedHorizontalSpeed = 0;
			// Stopping while holding an object switches a push or pull animation to its idle
			// version; the animation is left alone during the slide to the grab spot.
			if(!bCatchPositionMove && catchItem)
			{
				int s = _animator.GetInteger("State");
				if(s == PlayerBehaviorState.PushBox)
				{
					_animator.SetInteger("State", PlayerBehaviorState.PushBoxIdle);
				}
				else if(s == PlayerBehaviorState.PullBox)
				{
					_animator.SetInteger("State", PlayerBehaviorState.PullBoxIdle);
				}
			}

			if(!bMoveToDoor && !bTriggerPositionMove && !catchItem)
			{
				int s = _animator.GetInteger("State");
				if(s == PlayerBehaviorState.Walk || s == PlayerBehaviorState.Run || s == PlayerBehaviorState.UphillWalk)
				{
					_animator.SetInteger("State", PlayerBehaviorState.Idle);
				}
			}
		}

		// Cleared every frame so only the frame that starts a jump passes true to move.
		isSlopJump = false;
		// we can only jump whilst grounded
		if (_controller.isGrounded && wantJump) 
		{
			wantJump = false;
			// The speed needed to reach jumpHeight: with 0.5 and -10, √(2 × 0.5 × 10) = √10 ≈ 3.16
			// units per second.
			_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );

			if(_controller.isGoingUpSlope())
			{
				isSlopJump = true;
			}
		}

		// apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// At 60 fps on the ground, the blend factor is 20/60 ≈ 0.33, so each frame closes about a
		// third of the gap to the target speed; in the air, 5/60 gives a slower turn.
		_velocity.x = Mathf.Lerp (_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
		
		// apply gravity before moving
		_velocity.y += gravity * Time.deltaTime;
	}

	/// <summary>
	/// Casts two downward rays 0.03 to either side of the center against the platform mask. The
	/// ground type changes only when both rays hit and at least one distance is under 0.15; when
	/// the tags differ, the nearer hit decides. Otherwise the last type is kept.
	/// </summary>
	private void checkGroundType()
	{
		Vector3 _origin = transform.position;
		_origin.x = transform.position.x - 0.03f;
		RaycastHit2D hit0 = Physics2D.Raycast(_origin, Vector2.down, 1f, getPlatformMask());
		_origin.x = transform.position.x + 0.03f;
		RaycastHit2D hit1 = Physics2D.Raycast(_origin, Vector2.down, 1f, getPlatformMask());

		if(hit0.distance < 0.15f || hit1.distance < 0.15f)
		{
			if(hit0 && hit1)
			{
				if(hit0.transform.tag != hit1.transform.tag)
				{
					setGroundType(hit0.distance < hit1.distance ? hit0.transform.tag : hit1.transform.tag);
				}
				else
				{
					setGroundType(hit0.transform.tag);
				}
			}
		}
	}

	/// <summary>
	/// Maps tags to ground types: ELEVATOR to METAL, WATER to WATER, BRIDGE to WOOD; any other tag,
	/// including untagged, becomes LAND.
	/// </summary>
	private void setGroundType(string tag) 
	{
		switch(tag)
		{
		default :
			iGroundType = GroundType.LAND;
			break;
		
		case "ELEVATOR" :
			iGroundType = GroundType.METAL;
			break;

		case "WATER" :
			iGroundType = GroundType.WATER;
			break;

		case "BRIDGE" :
			iGroundType = GroundType.WOOD;
			break;
		}
	}

	/// <summary>
	/// Keeps a grabbed object attached on each physics step. A jump, or a pending jump, drops the
	/// object; during the slide to the grab spot nothing else runs. After that, a ray toward the
	/// object chooses by distance between parenting the object to the player, letting it go free,
	/// pushing it or dropping it.
	/// </summary>
	private void processCatch()
	{
		if(catchItem == null)
		{
			return;
		}

		if(_animator.GetInteger("State") == PlayerBehaviorState.Jump)
		{
			UncatchObject(false);
			return;
		}

		if(wantJump)
		{
			UncatchObject(false);
			return;
		}

		if(bCatchPositionMove)
		{
			// Slides at 0.6 units per second; parenting happens only on arrival, and a cart is
			// never parented because LateUpdate pins its height instead.
			float _x = Mathf.MoveTowards(transform.position.x, CatchTargetPosition.x, Time.deltaTime * 0.6f);
			transform.position = new Vector3(_x, transform.position.y, transform.position.z);

			if(Mathf.Approximately(transform.position.x, CatchTargetPosition.x))
			{
				bCatchPositionMove = false;
				if(catchItem.tag != "MOVING_CART")
				{
					catchItem.transform.parent = transform;	// all object parent setting player.
				}
			}

			return;
		}

		// A 1-unit ray on the grab side; anything else hit first, or no hit at all, drops the
		// object.
		RaycastHit2D hit = Physics2D.Raycast(transform.position, bCatchObjectDirRight ? Vector2.right : Vector2.left, 1f, 131073);
		if(hit)
		{
			if(hit.transform.gameObject != catchItem)
			{
				UncatchObject(true);
				return;
			}

			if(catchItem.tag != "MOVING_CART")
			{
				// Non-cart bands: over 0.12 drops the object; 0.08 to 0.12 frees it when pushing
				// and parents it when pulling; 0.07 to 0.08 parents it; under 0.069 frees it and
				// pushes it while the player moves toward it. In the air it is only freed.
				if(!_controller.isGrounded)
				{
					catchItem.GetComponent<CObject>().setDefaultParent();
				}
				else
				{
					if(hit.distance > 0.12f)
					{
						UncatchObject(true);
					}
					else if(hit.distance > 0.08f)
					{
						if(bMoveRight == bCatchObjectDirRight)
						{
							catchItem.GetComponent<CObject>().setDefaultParent();	// free catch.
						}
						else
						{
							catchItem.transform.parent = transform;	// all object parent setting player.
						}
					}
					else if(hit.distance > 0.07f)
					{
						catchItem.transform.parent = transform;	// all object parent setting player.
					}
					else if(hit.distance < 0.069f)
					{
						catchItem.GetComponent<CObject>().setDefaultParent();
						if(bMove && (bMoveRight == bCatchObjectDirRight))
						{
							// push
							Rigidbody2D rig = catchItem.GetComponent<Rigidbody2D>();

							// With runSpeed 1, the box is pushed at 0.7 units per second
							// horizontally and keeps its own vertical speed.
							float speed = runSpeed * 0.7f;
							rig.velocity = new Vector2(bMoveRight ? speed : -speed, rig.velocity.y);
						}
					}
				}
			}
			else
			{
				// Carts use the same bands except that the free-or-parent band starts at 0.075,
				// and a push copies the player's velocity times 1.6.
				if(hit.distance > 0.12f)
				{
					UncatchObject(true);
				}
				else if(hit.distance > 0.075f)
				{
					if(bMoveRight == bCatchObjectDirRight)
					{
						catchItem.GetComponent<CObject>().setDefaultParent();	// free catch.
					}
					else
					{
						catchItem.transform.parent = transform;	// all object parent setting player.
					}
				}
				else if(hit.distance > 0.07f)
				{
					catchItem.transform.parent = transform;	// all object parent setting player.
				}
				else
				{
					catchItem.GetComponent<CObject>().setDefaultParent();
					if(bMove && (bMoveRight == bCatchObjectDirRight))
					{
						// push
						Rigidbody2D rig = catchItem.GetComponent<Rigidbody2D>();
						rig.velocity = _velocity * 1.6f;
					}
				}
			}

			if(!_controller.isGrounded)
			{
				// hit ground
				RaycastHit2D _hitGround = Physics2D.Raycast(transform.position, Vector2.down, 1f, getPlatformMask());
				// In the air, ground more than 0.3 below drops the object, so it is not dragged
				// off a ledge.
				if(_hitGround.distance > 0.3f)
				{
					UncatchObject(true);
					return;
				}
			}

			// check cant box slid down.
			Vector2 n = hit.normal.normalized;
			// A hit normal with |y| over 0.5 means the ray struck a top or bottom face rather than
			// a side, so the object is dropped.
			if(n.y < -0.5f || n.y > 0.5f)
			{
				UncatchObject(true);
				return;
			}
		}
		else
		{
			UncatchObject(true);
			return;
		}

		if(bMove)
		{
			int s = _animator.GetInteger("State");
			// Moving toward the object switches to PushBox and moving away switches to PullBox,
			// but only from the other box states.
			if(bMoveRight == bCatchObjectDirRight)
			{
				if(s == PlayerBehaviorState.PullBox || s == PlayerBehaviorState.PullBoxIdle || s == PlayerBehaviorState.PushBoxIdle) 
				{
					_animator.SetInteger("State", PlayerBehaviorState.PushBox);
				}
			}
			else
			{
				if(s == PlayerBehaviorState.PushBox || s == PlayerBehaviorState.PushBoxIdle || s == PlayerBehaviorState.PullBoxIdle) 
				{
					_animator.SetInteger("State", PlayerBehaviorState.PullBox);
				}
			}
		}
	}

	#region 조작.
	/// <summary>
	/// Handles one move request, normally once per frame while the input is held. It returns early
	/// while stunned, during a scripted slide, when the camera is not following this player (which
	/// also stops movement) or when dead. Turning is skipped while holding an object, so pulling
	/// keeps the model facing the object.
	/// </summary>
	public void setMove(bool _bRight)
	{
		if(fPlayerMoveStunDelay < 0f)
		{
			return;
		}

		if(bTriggerPositionMove)
		{
			return;
		}

		if(bCatchPositionMove)
		{
			return;
		}

		if(!isCameraShowMe())
		{
			bMove = false;
			return;
		}

		if(bDie)
		{
			return;
		}

		if(!catchItem)
		{
			if(bMoveRight != _bRight)
			{
				fPlayerTurnDelay = 0f;
				// A direction change restarts the turn blend; the else branch restarts it when the
				// facing matches but the model angle does not.
				fPlayerTurnAngle = _bRight ? 90f : -90f;
			}
			else
			{
				float a = _bRight ? 90f : -90f;
				if(!Mathf.Approximately(fPlayerTurnAngle, a))
				{
					fPlayerTurnDelay = 0f;
					fPlayerTurnAngle = a;
				}
			}
		}

		bMove = true;
		bMoveRight = _bRight;

		// Adds the frame time on each call, so footstep spacing is in seconds only when this is
		// called once per frame.
		fFootStepSoundDelay += Time.deltaTime;

		if(catchItem)
		{
			return;
		}

		if(!_controller.isGrounded)
		{
			return;
		}

		// Starting from Idle, Fall or a box state begins Walk or UphillWalk and resets the
		// footstep timer so the first step waits a full interval.
		int s = _animator.GetInteger("State");
		switch(s)
		{
			case PlayerBehaviorState.PullBox :
			case PlayerBehaviorState.PushBox :
			case PlayerBehaviorState.PullBoxIdle :
			case PlayerBehaviorState.PushBoxIdle :

			case PlayerBehaviorState.Idle :
			case PlayerBehaviorState.Fall :
				fFootStepSoundDelay = 0f;
				if(_controller.isUpSlope()) 
				{
					_animator.SetInteger("State", PlayerBehaviorState.UphillWalk);
					runSpeed = 0.5f;
				}
				else
				{
					_animator.SetInteger("State", PlayerBehaviorState.Walk);
					runSpeed = 1f;
				}

				break;
		}

		// The spacing depends on s as read before the state change above: 0.245 seconds while
		// running and 0.275 otherwise.
		float soundDelay = 0.275f;
		switch(s) 
		{
		default :
			soundDelay = 0.275f;
			break;
		case PlayerBehaviorState.UphillWalk :
			soundDelay = 0.275f;
			break;
		case PlayerBehaviorState.Run :
			soundDelay = 0.245f;
			break;
		}

		if(fFootStepSoundDelay >= soundDelay)
		{
			switch(iGroundType)
			{
				default :
					sounder.PlayOneShot(sounds[0]);
					break;
				
				case GroundType.METAL :
					sounder.PlayOneShot(sounds[4]);
					break;
				
				case GroundType.WOOD :
					sounder.PlayOneShot(sounds[6]);
					break;
				
				case GroundType.WATER :
					sounder.PlayOneShot(sounds[2]);
					break;
			}

			createFootStepEffect(iGroundType);

			fFootStepSoundDelay = 0f;
		}
	}

	/// <summary>
	/// First returns finished splashes to the pool, then, only on water, places the first free one
	/// slightly behind and below the player; if all 10 are busy, no splash appears.
	/// </summary>
	private void createFootStepEffect(int iGroundType)
	{
		for(int a = 0; a < footStepEffect.Length; a++)
		{
			if(footStepEffect[a].gameObject.activeSelf)
			{
				if(!footStepEffect[a].IsAlive())
				{
					footStepEffect[a].gameObject.SetActive(false);
				}
			}
		}

		switch(iGroundType)
		{
		default :
			break;
		
		case GroundType.METAL :
			break;
		
		case GroundType.WOOD :
			break;
		
		case GroundType.WATER :
			for(int a = 0; a < footStepEffect.Length; a++)
			{
				if(!footStepEffect[a].gameObject.activeSelf)
				{
					Vector3 p = transform.position;
					footStepEffect[a].transform.position = new Vector3(p.x - 0.07f, p.y - 0.05f, p.z);
					footStepEffect[a].gameObject.SetActive(true);
					footStepEffect[a].Play();
					break;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Accepted only when not stunned, followed by the camera, not on a scripted slide, alive,
	/// grounded and with no jump pending. It drops a held object without switching to Idle and sets
	/// the Jump animation at once; the impulse is applied in the next processPlayer.
	/// </summary>
	public void setJump() 
	{
		if(fPlayerMoveStunDelay < 0f)
		{
			return;
		}

		if(!isCameraShowMe())
		{
			return;
		}

		if(bTriggerPositionMove)
		{
			return;
		}

		if(bCatchPositionMove)
		{
			return;
		}

		if(bDie)
		{
			return;
		}

		if(!_controller.isGrounded)
		{
			return;
		}

		if(wantJump)
		{
			return;
		}

		UncatchObject(false);

		if(_animator.GetInteger("State") != PlayerBehaviorState.Jump)
		{
			_animator.SetInteger("State", PlayerBehaviorState.Jump);
		}

		wantJump = true;
	}

	/// <summary>
	/// Needs the player grounded with vertical speed within ±0.5. Near a trigger, it starts a walk
	/// to the trigger's stand point. Otherwise it grabs a BOX or MOVING_CART straight ahead, or
	/// releases a held object.
	/// </summary>
	public void setAction() 
	{
		if(fPlayerMoveStunDelay < 0f)
		{
			return;
		}

		if(!_controller.isGrounded || wantJump || _velocity.y > 0.5f || _velocity.y < -0.5f)
		{
			return;
		}

		if(!isCameraShowMe())
		{
			bMove = false;
			return;
		}

		// touch trigger.
		if(touchTriggerObject)
		{
			// Button presses are at least 3 seconds apart; a disabled elevator is refused, and so
			// is a trigger whose list for the next transition is empty (an off elevator skips that
			// check).
			if(!bTriggerPositionMove && Time.time - fButtonPushTime > 3f)
			{
				CTriggerObject _script = touchTriggerObject.GetComponent<CTriggerObject>();

				if(_script.tag == "ELEVATOR" && !_script.GetComponent<CElevator>().isEnable)
				{
					return;
				}
				
				if(_script)
				{
					if(_script.IsOn())
					{
						if(_script.TriggerOff.Count < 1)
						{
							return;
						}
					}
					else if(_script.tag != "ELEVATOR")
					{
						if(_script.TriggerOn.Count < 1)
						{
							return;
						}
					}

					fButtonPushTime = Time.time;
					
					setMoveCancel();
					bTriggerPositionMove = true;

					Vector3 targetPosition = _script.getButtonTargetPosition().position;
					// 90 faces right and 270 faces left; a model angle that does not already match
					// restarts the turn, with 270 turning to -90.
					float buttonDir = (transform.position.x < targetPosition.x ? 90f : 270f);
					if(!Mathf.Approximately(model.transform.localEulerAngles.y, buttonDir)) 
					{
						fPlayerTurnDelay = 0f;
						fPlayerTurnAngle = (buttonDir > 100f) ? -90f : 90f;
					}

					// Walk plays during the scripted walk; processPlayer does not switch it to
					// Idle because bTriggerPositionMove is set.
					_animator.SetInteger("State", PlayerBehaviorState.Walk);
				}
			}

			return;
		}

		// touch.
		if(!catchItem)
		{
			RaycastHit2D hit = Physics2D.Raycast(transform.position, bMoveRight ? Vector2.right : Vector2.left, 1f, 131073);
			RaycastHit2D hitR = Physics2D.Raycast(transform.position, bMoveRight ? Vector2.left : Vector2.right, 1f, 131073);

			// Something within 0.1 behind the player blocks grabbing.
			if(hitR)
			{
				if(hitR.distance < 0.1f) 
				{
					return;
				}
			}

			// Grabbing reaches 0.2 units, the value of PLAYER_TURN_DELAY.
			if(hit && hit.distance < PLAYER_TURN_DELAY)
			{
				if(hit.transform.tag == "BOX" || hit.transform.tag == "MOVING_CART")
				{
					catchObject(hit.transform.gameObject, hit.distance);
				}
			}
		}
		else
		{
			UncatchObject(true);
		}

	}
	
	/// <summary>
	/// Does nothing when not moving. It switches to Idle and resets the walk timer only when free,
	/// grounded and with no jump pending, so box and jump animations are kept.
	/// </summary>
	public void setMoveCancel()
	{
		if(!bMove)
		{
			return;
		}

		bMove = false;

		if(!catchItem)
		{
			if(_controller.isGrounded && !wantJump)
			{
				_animator.SetInteger("State", PlayerBehaviorState.Idle);
				fPlayerWalkTime = 0f;
			}
		}
	}

	/// <summary>
	/// Input is accepted only while the SmoothFollow camera targets this game object.
	/// </summary>
	private bool isCameraShowMe()
	{
		return cam.GetComponent<SmoothFollow>().target == gameObject;
	}

	private void keyboardController()
	{
		// keyboard controller.
		if(Input.GetKey(KeyCode.RightArrow))
		{
			setMove(true);
		}
		else if(Input.GetKey(KeyCode.LeftArrow))
		{
			setMove(false);
		}
		else
		{
			setMoveCancel();
		}
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			setJump();
		}
		
		// Pressing E grabs or triggers and releasing E drops, so a box is held only while E is
		// down.
		if(Input.GetKeyDown(KeyCode.E))
		{
			setAction();
		}
		else if(Input.GetKeyUp(KeyCode.E))
		{
			UncatchObject(true);
		}
	}
	#endregion

	#region Ani function.

	/// ground에 도달했을 때 state를 바꿔주기 위한 function.
	public void Ani_StartRun()
	{
		// Leaves the state alone while dead, on a scripted slide or holding an object; only Walk
		// is promoted to Run.
		if(bDie)
		{
			return;
		}
		
		if(bTriggerPositionMove)
		{
			return;
		}

		if(bCatchPositionMove)
		{
			return;
		}

		if(catchItem)
		{
			return;
		}

		if(_animator.GetInteger("State") != PlayerBehaviorState.Walk)
		{
			return;
		}

		_animator.SetInteger("State", PlayerBehaviorState.Run);
	}
	
	public void Ani_Jump() 
	{
	}

	public void Ani_UseSwitch() 
	{
		// Returns to Idle, then fires useSwitch on the trigger that is touched now; if the trigger
		// was cleared in the meantime, it only logs.
		_animator.SetInteger("State", PlayerBehaviorState.Idle);
		setMoveCancel();

		if(!touchTriggerObject) 
		{
			Debug.Log("touchTriggerObject is NULL");
			return;
		}

		CTriggerObject _script = touchTriggerObject.GetComponent<CTriggerObject>();
		if(_script) 
		{
			_script.useSwitch();
		}
	}

	public void Ani_JumpMotionFinish() 
	{
		// With gravity of -5 or stronger (the default is -10), this returns at once; otherwise an
		// airborne Jump with nothing pending becomes Fall.
		if(gravity < -5f) 
		{
			return;
		}

		if(_controller.isGrounded)
		{
			return;
		}

		if(wantJump)
		{
			return;
		}

		if(catchItem)
		{
			return;
		}

		if(_animator.GetInteger("State") == PlayerBehaviorState.Jump)
		{
			_animator.SetInteger("State", PlayerBehaviorState.Fall);
		}
	}
	#endregion

	#region Position move. : for Button push and catch.
	/// <summary>
	/// Each frame of a trigger walk, it cancels if the player leaves the ground or gains vertical
	/// speed. Otherwise it moves toward the stand point at 0.6 units per second. On arrival it
	/// faces the trigger (an elevator always faces right), plays PushButton or PushLever, and stuns
	/// input for 2.5 seconds plus the trigger's delay; for example, an on-delay of 1 gives -3.5.
	/// </summary>
	private void moveToTriggerButton()
	{
		if(!bTriggerPositionMove)
		{
			return;
		}

		if(!touchTriggerObject) 
		{
			bTriggerPositionMove = false;
			return;
		}

		CTriggerObject _script = touchTriggerObject.GetComponent<CTriggerObject>();

		if(_script)
		{
			if(!_controller.isGrounded || wantJump || _velocity.y > 0.5f || _velocity.y < -0.5f)
			{
				setMoveCancel();
				bTriggerPositionMove = false;
				_animator.SetInteger("State", PlayerBehaviorState.Idle);
				return;
			}

			Vector3 button = _script.getButtonTargetPosition().position;
			
			float _x = Mathf.MoveTowards(transform.position.x, button.x, Time.deltaTime * 0.6f);
			transform.position = new Vector3(_x, transform.position.y, transform.position.z);
			
			if(Mathf.Approximately(transform.position.x, button.x))
			{
				// The player faces toward the trigger object: a stand point left of it gives 90
				// (right).
				float buttonDir = (button.x < _script.transform.position.x ? 90f : 270f);
				
				if(_script.tag == "ELEVATOR") 
				{
					buttonDir = 90f; 
				}

				if(!Mathf.Approximately(model.transform.localEulerAngles.y, buttonDir)) 
				{
					fPlayerTurnDelay = 0f;
					fPlayerTurnAngle = (buttonDir > 100f) ? -90f : 90f;
				}
				
				int _useType = _script.getTriggerType();
				
				if(_useType == CTriggerObject.TYPE_BUTTON) 
				{
					_animator.SetInteger("State", PlayerBehaviorState.PushButton);
				} 
				else 
				{
					_animator.SetInteger("State", PlayerBehaviorState.PushLever);
				}
				
				fPlayerMoveStunDelay = -2.5f - (_script.IsOn() ? _script.fTriggerOffDelay : _script.fTriggerOnDelay);
				
				bTriggerPositionMove = false;
			}		
		}
	}

	/// <summary>
	/// Computes a slide that leaves the player exactly 0.07 from the object. Facing right at a
	/// distance of 0.15, gap = 0.07 - 0.15 = -0.08 and the target is 0.08 closer; at a distance of
	/// 0.05 it is 0.02 farther. processCatch performs the slide.
	/// </summary>
	private void catchObject(GameObject obj, float distance)
	{
		if(bCatchPositionMove)
		{
			return;
		}

		if(catchItem)
		{
			return;
		}

		catchItem = obj;

		float gap = 0.07f - distance; 
		CatchTargetPosition = transform.position 
			+ new Vector3(bMoveRight ? -gap : gap, 0f);

		_animator.SetInteger("State", PlayerBehaviorState.PushBoxIdle);

		setMoveCancel();

		bCatchPositionMove = true;
		bCatchObjectDirRight = bMoveRight;
	}

    public void ButtonUncatchObject()
    {
        UncatchObject(true);
    }

	public void setPlayerStun(float fStunTime)
	{
		// A stun of n seconds blocks input until Update counts back up to 0; the velocity is
		// cleared so no momentum carries over.
		fPlayerMoveStunDelay = -fStunTime;

		_velocity = Vector2.zero;

		setMoveCancel();
	}

	/// <summary>
	/// Does nothing when nothing is held. Restores the object's own parent and, optionally, Idle,
	/// then sets the facing back to the grab direction, since pulling had flipped bMoveRight.
	/// </summary>
	private void UncatchObject(bool toIdle)
	{
		if(!catchItem)
		{
			return;
		}

		bCatchPositionMove = false;
		catchItem.GetComponent<CObject>().setDefaultParent();	// free catch.
		catchItem = null;

		if(toIdle)
		{
			_animator.SetInteger("State", PlayerBehaviorState.Idle);
		}

		bMoveRight = bCatchObjectDirRight;
	}
	#endregion

	///////////////////////////////////////////////////////
	private void processPlayerTurn()
	{
		// Rotation = angle × min(timer, 0.2) × 5, so a turn finishes after 0.2 / 1.5 ≈ 0.13
		// seconds; a timer of 0.1 on a left turn shows -45 degrees.
		fPlayerTurnDelay += Time.deltaTime * 1.5f;

		float _delay = fPlayerTurnDelay < PLAYER_TURN_DELAY ? fPlayerTurnDelay : PLAYER_TURN_DELAY;
		model.transform.localRotation = Quaternion.Euler(0f, fPlayerTurnAngle * _delay * 5f, 0f);
	}

	public void onInDoorPlayerAnimation()
	{
		bInDoor = true;
	}
	
	public void setPlayerInitPosition(Vector3 pos)
	{
		// Only the stored spawn point changes; the player moves there on the next init.
		pos.z = -0.2f;
		initPlayerPosition = pos;
	}

	#region Player Death and animation function.
	/// <summary>
	/// Runs once per death: it detaches from any platform, releases a held object, freezes at the
	/// current spot, disables the colliders and moves the light collider far away, then counts the
	/// death locally and, when the menu manager exists, in saved progress before checking
	/// achievements.
	/// </summary>
	public void onDie()
	{
		if(bDie)
		{
			return;
		}

		bDie = true;

		isRequestHpUI = true;

		transform.parent = null;
		transform.localScale = _scale;

		UncatchObject(false);

		DiePlayerPosition = transform.localPosition;

		// display off.
		PlayerBoxCollider.enabled = false;
		PlayerBaseBody.enabled = false;
		PlayerLightCollider.GetComponent<CFollowTarget>().enabled = false;
		// Stays there until init turns CFollowTarget back on.
		PlayerLightCollider.transform.position = new Vector3(-10000f, -10000f);

		_velocity.Set(0f, 0f, 0f);

        // Unlock Achievement
		iDeathCount++;

        if (MultiPlayMenuManager.Instance)
        {
            MultiPlayMenuManager.Instance.mProgress.data.iDeathCount++;
            MultiPlayMenuManager.Instance.UnlockAchievement();
        }
	}

	/// <summary>
	/// Processes the die animation.
	/// </summary>
	/// <returns>True when the fade-out has finished.</returns>
	public bool processDieAnimation()
	{
		if(!bDie)
		{
			return false;
		}
		// Holds the player at the death spot and raises "_Cut" by the frame time; from 0, the fade
		// takes about 0.3 seconds, and the call that reaches 0.3 returns true without writing the
		// material.
		transform.localPosition = DiePlayerPosition;

		if(fPlayerAlphaCut < 0.3f)
		{
			fPlayerAlphaCut += Time.deltaTime;
		}
		else
		{
			return true;
		}

		playerMatrial.SetFloat("_Cut", fPlayerAlphaCut);

		return false;
	}

	public void processInDoorAnimation()
	{
		if(!bInDoor)
		{
			return;
		}

		// Raises "_Cut" at twice the death rate; nothing here reports the end or clears bInDoor.
		if(fPlayerAlphaCut < 0.3f)
		{
			fPlayerAlphaCut += Time.deltaTime * 2f;
		}

		playerMatrial.SetFloat("_Cut", fPlayerAlphaCut);
	}
	#endregion

	#region Stage clear function.

	/// <summary>
	/// 목표 지점에 도달했을 때 door 쪽으로 오게 함.
	/// </summary>
	public void onFinishPoint()
	{
		// Blocks input for ten seconds while the player runs to the door; the turn logic matches
		// the button walk.
		fPlayerMoveStunDelay = -10f;
		_velocity = Vector2.zero;
        bMove = false;

		float doorDir = (transform.position.x < doorPosition.x ? 90f : 270f);
		if(!Mathf.Approximately(model.transform.localEulerAngles.y, doorDir)) 
		{
			fPlayerTurnDelay = 0f;
			fPlayerTurnAngle = (doorDir > 100f) ? -90f : 90f;
		}

		_animator.SetInteger("State", PlayerBehaviorState.Run);
		bMoveToDoor = true;
	}

	private void processMoveToDoor()
	{
		if(!bMoveToDoor)
		{
			return;
		}

		// Walks at 0.6 units per second and switches to Idle on arrival; bMoveToDoor stays set, so
		// the player keeps being held at the door.
		float _x = Mathf.MoveTowards(transform.position.x, doorPosition.x, Time.deltaTime * 0.6f);
		transform.position = new Vector3(_x, transform.position.y, transform.position.z);

		if(Mathf.Approximately(transform.position.x, doorPosition.x))
		{
			int s = _animator.GetInteger("State");
			
			if(s != PlayerBehaviorState.Idle)
			{
				_animator.SetInteger("State", PlayerBehaviorState.Idle);
			}
		}
	}
	#endregion
	
	public void setTouchTrigger(GameObject obj)
	{
		touchTriggerObject = obj;
		// Clearing the trigger also cancels a walk toward it; moveToTriggerButton makes the same
		// check each frame.
		if(!obj)
		{
			bTriggerPositionMove = false;
		}
	}

	public void registerLightEvent(DynamicLight2D.DynamicLight[] _allLights)
	{
		for(int a = 0; a < _allLights.Length; a++)
		{
			// Only lights that are enabled at the time of the call are subscribed.
			if(_allLights[a].enabled)
			{
				_allLights[a].OnEnterFieldOfView += onEnter;
				_allLights[a].OnExitFieldOfView += onExit;
			}
		}
	}

	#region collision event / trigger event.
	
	/// <summary>
	/// 이 node은 CharacterController2D.move에 의해 발생한 Physics2D와의 충돌일 때 호출
	/// </summary>
	private void onControllerCollider( RaycastHit2D hit )
	{
		// Touching a transport (TRANSPORT, ELEVATOR or CAR) counter-rotates the player, and
		// landing on its top (normal y over 0.5) parents the player so it rides along. A BOX under
		// a transport carries the player the same way; a box without a parent detaches the player.
		if(isTransport(hit.transform.tag))
		{
			transform.localEulerAngles = -hit.transform.localEulerAngles;
			if(hit.normal.y > 0.5f) 
			{
				if(!bDie)
				{
					transform.parent = hit.transform;
				}
			}
		}
		else if(hit.transform.tag == "BOX")
		{
			if(hit.normal.y > 0.5f) 
			{
				if(hit.transform.parent)
				{
					if(isTransport(hit.transform.parent.tag) && !bDie)
					{
						transform.parent = hit.transform.parent;
					}
				}
				else
				{
					transform.parent = null;
					transform.localScale = _scale;
				}
			}
		}
		
		// Reactions for some tagged rigidbodies: a TREE gets a force of 5 opposite the hit normal
		// at the player's position, and a BRIDGE being stood on is pushed down at half its mass.
		if(hit.rigidbody) 
		{
			if (hit.transform.tag == "WATER_OBJECT")
			{
				return;
			}
			else if(hit.transform.tag == "WOOD_WATER_OBJECT")
			{
				return;
			}
			else if(hit.transform.tag == "CAR")
			{
				return;
			}
			else if(hit.transform.tag == "TREE")
			{
				hit.rigidbody.AddForceAtPosition(new Vector2(hit.normal.x * -1f * 5f, hit.normal.y * -1f * 5f), transform.position ); 
			}
			else if(hit.transform.tag == "BRIDGE")
			{
				if(hit.normal.y > 0f) 
				{
					hit.rigidbody.velocity = new Vector2(0f, -(hit.rigidbody.mass * 0.5f));
				}
			}
			else if(hit.transform.tag == "BOX")
			{
				return;
			}
		}
	}

	
	private void onTriggerEnterEvent( Collider2D col )
	{
		// KILLER or layer 12 kills, except that an object with a non-Dynamic Rigidbody2D does not;
		// PRESSER kills only while grounded; KEY or layer 14 is collected and hidden.
		if(col.tag == "KILLER" || col.gameObject.layer == 12)
		{
			Rigidbody2D rig = col.gameObject.GetComponent<Rigidbody2D>();
			if(rig)
			{
				if(rig.bodyType == RigidbodyType2D.Dynamic)
				{
					onDie();
				}
			}
			else
			{
				onDie();
			}
		}

		if(_controller.isGrounded)
		{
			if(col.tag == "PRESSER")
			{
				onDie();
			}
		}

		if(col.tag == "KEY" || col.gameObject.layer == 14)
		{
			hasKey = true;
			col.gameObject.SetActive(false);

			sounder.PlayOneShot(sounds[8]);
		}
	}
	
	
    private void onTriggerStayEvent(Collider2D col)
	{
		// pressing possible!
		if(col.gameObject.layer == 4)
		{
			BoxCollider2D _boxTrigger = col.GetComponent<BoxCollider2D>();
			BoxCollider2D _boxCollider = GetComponent<BoxCollider2D>();

			// Kills when the top of the layer-4 trigger, its center plus half its unscaled height,
			// rises above the player's center plus half the scaled box height less 0.025.
			float topPos = _boxTrigger.bounds.center.y + (_boxTrigger.size.y * 0.5f);
			float bottomPos = _boxCollider.bounds.center.y + ((_boxCollider.size.y * _boxCollider.transform.localScale.y - 0.025f) * 0.5f);
			if(bottomPos < topPos) 
			{
				onDie();
			}
		}
	}

	
	private void onTriggerExitEvent( Collider2D col )
	{
		string _tag = col.gameObject.tag;
		// Leaving a transport, water object or box undoes the parenting from onControllerCollider
		// and resets scale and rotation.
		if(isTransport(_tag) || _tag == "WATER_OBJECT" || _tag == "BOX")
		{
			transform.parent = null;
			transform.localScale = _scale;
			transform.localRotation = Quaternion.identity;
		}
	}
	#endregion

	#region tag check function.
	private bool isTransport(string tag)
	{
		return (tag == "TRANSPORT" || tag == "ELEVATOR" || tag == "CAR");
	}
	
	private int getPlatformMask()
	{
		// Layer mask for the ground and landing raycasts.
		return 269223953;
	}
	#endregion

	#region light function.
	void onEnter(GameObject caster, DynamicLight light)
    {
		if(bDie)
		{
			return;
		}

		// A light whose caster is on layer 8 kills the player when it enters its field of view.
		if(caster.layer == 8)	// enemy
		{
			onDie();
		}
    }

    void onExit(GameObject caster, DynamicLight light)
    {
    }
	#endregion

	#region check point function.
	/// <summary>
	/// Awake sets it to 0; nothing else here changes it.
	/// </summary>
	public int CheckPoint { get { return iCurrentCheckPointNumber; } set { iCurrentCheckPointNumber = value; } } 
	#endregion

	#region Public function for logic.
	public bool isDie()
	{
		return bDie;
	}
	#endregion
}
