/*
 * Builds stage objects by hand, adds their components, and steps the loop with Host.Frames or
 * Engine.RunFrame. It then checks positions, speeds, angles, physics settings and sounds. Some
 * tests start the example stage first, so that the object meets the player and the stage's box.
 * Engine.Reset clears whatever a previous test left.
 */
using DynamicLight2D;
using UnityEngine;
using Xunit;

/// <summary>The stage objects, built as a scene holds them and run by the player loop.</summary>
public class ObjectTests : GameTest
{
	public ObjectTests()
	{
		Engine.Reset();
	}

	static T Make<T>(string name, float x = 0f, float y = 0f) where T : Component
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		return go.AddComponent<T>();
	}

	static Rigidbody2D Body(string name, float x, float mass)
	{
		Rigidbody2D body = Make<Rigidbody2D>(name, x);
		body.mass = mass;
		body.gameObject.tag = "BOX";
		body.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
		return body;
	}

	[Fact]
	public void AMoverGoesToItsDestinationAndBackAndInitPutsItBack()
	{
		CMoveObject m = Make<CMoveObject>("mover");
		m.bMove = true;
		m.destination = new Vector3(1f, 0f);
		// The mover covers 0.02 a frame. Twenty-five frames take it to 0.5; 50 more reach 1 and
		// bring it back to 0.5, heading left.
		Host.Frames(25);
		Assert.Equal(0.5f, m.transform.localPosition.x, 3);
		Host.Frames(50);
		Assert.Equal(0.5f, m.transform.localPosition.x, 3);
		Assert.True(m.getDir().x < 0f);
		m.setMoveSpeed_025();
		// A quarter speed is 0.005 a frame, so 20 frames move it from 0.5 to 0.4.
		Host.Frames(20);
		Assert.Equal(0.4f, m.transform.localPosition.x, 3);
		m.isMoveStop();
		// init puts the mover back at its start with full speed and moving on, even after
		// isMoveStop.
		m.init();
		Assert.Equal(Vector3.zero, m.transform.localPosition);
		Assert.Equal(1f, m.fMoveSpeed);
		Assert.True(m.bMove);
	}

	[Fact]
	public void InitSendsAMoverBackTowardItsDestination()
	{
		CMoveObject m = Make<CMoveObject>("mover");
		m.bMove = true;
		m.destination = new Vector3(1f, 0f);
		m.returnPosition = new Vector3(-1f, 0f);
		Host.Frames(60);
		m.init();
		// After init, 10 frames at 0.02 put the mover at 0.2: it restarts from its first place
		// toward destination, not toward returnPosition.
		Host.Frames(10);
		Assert.Equal(0.2f, m.transform.localPosition.x, 3);
	}

	[Fact]
	public void RotationStopsPastItsLimitOnEitherSide()
	{
		CMoveObject right = Make<CMoveObject>("right");
		CMoveObject left = Make<CMoveObject>("left");
		CMoveObject free = Make<CMoveObject>("free");
		right.bRotation = left.bRotation = free.bRotation = true;
		right.fRotationLimit = left.fRotationLimit = 30f;
		left.bRight = false;
		// The free one turns 2 degrees a frame clockwise, 100 in 50 frames, shown as 260. The
		// limited ones stop one step past 30 degrees: 328 turning right and 32 turning left.
		Host.Frames(50);
		Assert.Equal(328f, right.transform.localEulerAngles.z, 1);
		Assert.Equal(32f, left.transform.localEulerAngles.z, 1);
		Assert.Equal(260f, free.transform.localEulerAngles.z, 1);
		right.init();
		Assert.Equal(0f, right.transform.localEulerAngles.z);
	}

	[Fact]
	public void AnElevatorSpeedsUpToOneAndSlowsToAFifthNearItsTarget()
	{
		CMoveObject lift = Make<CMoveObject>("lift");
		lift.tag = "ELEVATOR";
		lift.bMove = true;
		lift.isRepeatMoving = false;
		lift.destination = new Vector3(0f, 2f);
		// Tagged ELEVATOR, the mover's speed is 0.5 after 10 frames and 1 by 30. Near its target
		// it slows to a floor of 0.2.
		Host.Frames(10);
		Assert.Equal(0.5f, lift.fMoveSpeed, 3);
		Host.Frames(20);
		Assert.Equal(1f, lift.fMoveSpeed);
		Host.Frames(70);
		Assert.True(lift.transform.position.y > 1.5f);
		Assert.InRange(lift.fMoveSpeed, 0.21f, 0.99f);
		Host.Frames(100);
		Assert.Equal(0.2f, lift.fMoveSpeed);
		Assert.True(lift.isArrivalDes());
		lift.init();
		Assert.Equal(1f, lift.fMoveSpeed);
	}

	[Fact]
	public void AForceAreaBlowsBodiesAndItsGravityModeChangesTheirsAndThePlayers()
	{
		StartStage();
		CForceArea wind = Make<CForceArea>("wind", 2.6f, 0.15f);
		wind.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		wind.forceDir = new Vector2(0.5f, 0f);
		Run("frames 2");
		// The wind area starts with its collider off, so it pushes nothing until enable. After
		// that, the stage's box takes the force's 0.5 as its x velocity.
		Assert.False(wind.GetComponent<BoxCollider2D>().enabled);
		wind.enable();
		Run("frames 3");
		Assert.Equal(0.5f, Find("box").GetComponent<Rigidbody2D>().velocity.x);

		CForceArea heavy = Make<CForceArea>("heavy", -1f, 0.15f);
		heavy.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		heavy.isOn = heavy.useGravity = heavy.usePlayerGravity = true;
		heavy.GravityScale = 0.3f;
		heavy.PlayerGravityScale = -3f;
		Rigidbody2D crate = Body("crate", -1f, 1f);
		Place(-1f);
		// Inside the gravity area the crate gets gravity scale 0.3 and zero velocity, and the
		// player gets gravity -3 and jump height 1.
		Run("frames 3");
		Assert.Equal(0.3f, crate.gravityScale);
		Assert.Equal(Vector2.zero, crate.velocity);
		Assert.Equal(-3f, Find("Player").GetComponent<CPlayer>().gravity);
		Assert.Equal(1f, Find("Player").GetComponent<CPlayer>().jumpHeight);
		Place(0.5f);
		crate.transform.position = new Vector3(0.5f, 2f, 0f);
		// Once both are outside, the crate goes back to 1 and the player to gravity -10 and jump
		// height 0.5.
		Run("frames 3");
		Assert.Equal(1f, crate.gravityScale);
		Assert.Equal(-10f, Find("Player").GetComponent<CPlayer>().gravity);
		Assert.Equal(0.5f, Find("Player").GetComponent<CPlayer>().jumpHeight);
	}

	[Fact]
	public void WaterStillsOnInitAndMovesOnItsTriggerOrTheThirdCount()
	{
		Water2DTool.Water2D_Simulation surface = Make<Water2DTool.Water2D_Simulation>("water");
		surface.damping = 0.05f;
		CMoveObject move = surface.gameObject.AddComponent<CMoveObject>();
		CWater water = surface.gameObject.AddComponent<CWater>();
		Host.Frames(1);
		// init stills the surface by setting damping and spring constant to 1. onTrigger restores
		// the values the surface had, 0.05 set here and the default 0.02, and starts the mover.
		water.init();
		Assert.Equal(1f, surface.damping);
		Assert.Equal(1f, surface.springConstant);
		water.onTrigger();
		Assert.Equal(0.05f, surface.damping);
		Assert.Equal(0.02f, surface.springConstant);
		Assert.True(move.bMove);

		move.isMoveStop();
		water.init();
		water.countUP();
		water.countUP();
		Assert.False(move.bMove);
		// Only the third countUP after init starts the mover.
		water.countUP();
		Assert.True(move.bMove);
	}

	[Fact]
	public void AShipIsPushedUpToItsSpeedCapWithItsEngineSound()
	{
		CShip ship = Make<CShip>("ship");
		ship.gameObject.AddComponent<Rigidbody2D>();
		AudioSource engine = ship.gameObject.AddComponent<AudioSource>();
		ship.fMoveSpeed = 5f;
		Host.Frames(1);
		ship.moveRight();
		// The engine stays muted for the first frames of a push. After 12 frames the x velocity is
		// capped between 0.5 and 0.61.
		Host.Frames(2);
		Assert.True(engine.mute);
		Host.Frames(10);
		Assert.InRange(ship.GetComponent<Rigidbody2D>().velocity.x, 0.5f, 0.61f);
		Assert.False(engine.mute);
		Assert.True(ship.transform.position.x > 0.05f);
		ship.moveLeft();
		Host.Frames(15);
		Assert.InRange(ship.GetComponent<Rigidbody2D>().velocity.x, -0.61f, -0.5f);
		ship.init();
		Assert.Equal(Vector3.zero, ship.transform.position);
		Assert.Equal(Vector2.zero, ship.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void ASwingDoorSwingsOnItsTriggerAndInitRestoresIt()
	{
		CSwingDoor door = Make<CSwingDoor>("door");
		Rigidbody2D body = door.GetComponent<Rigidbody2D>();
		body.bodyType = RigidbodyType2D.Kinematic;
		Host.Frames(1);
		door.onTrigger();
		Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
		body.angularVelocity = 90f;
		// onTrigger makes the body dynamic, and a spin of 90 degrees a second turns the door past
		// 10 degrees in 10 frames. init makes it kinematic, upright and still again.
		Host.Frames(10);
		Assert.True(door.transform.localEulerAngles.z > 10f);
		door.init();
		Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
		Assert.Equal(0f, door.transform.localEulerAngles.z);
		Assert.Equal(0f, body.angularVelocity);
	}

	[Fact]
	public void ALightTurnsOffAndOnAndInitTakesItsDefault()
	{
		CLight lamp = Make<CLight>("lamp");
		MeshRenderer mesh = lamp.gameObject.AddComponent<MeshRenderer>();
		DynamicLight light = lamp.gameObject.AddComponent<DynamicLight>();
		lamp.DefaultOn = false;
		Host.Frames(1);
		Assert.False(mesh.enabled || light.enabled);
		// offTrigger turns an off light on, and init ignores the last trigger and goes back to
		// DefaultOn.
		lamp.offTrigger();
		Assert.True(mesh.enabled && light.enabled);
		lamp.DefaultOn = true;
		lamp.onTrigger();
		lamp.init();
		Assert.True(mesh.enabled && light.enabled);
	}

	[Fact]
	public void AWeightCheckerSumsTheMassOnItEachFrameAndLiftsUnderItsLimit()
	{
		CChildWeightChecker checker = Make<CChildWeightChecker>("scale");
		checker.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		Body("light box", 0.1f, 2f);
		Rigidbody2D heavy = Body("heavy box", -0.1f, 4f);
		Host.Frames(3);
		// Both boxes overlap, so 2 and 4 give 6, which does not lift.
		Assert.Equal(6f, checker.fChildWeight);
		Assert.False(checker.isLift());
		// A direct 0.04-second frame leaves 6, because the sum is taken afresh each frame rather
		// than added to.
		Engine.RunFrame(0.04f);
		Assert.Equal(6f, checker.fChildWeight);
		heavy.transform.position = new Vector3(5f, 0f, 0f);
		Host.Frames(2);
		Assert.Equal(2f, checker.fChildWeight);
		// With only the mass-2 box left the checker lifts, so its limit lies between 2 and 6.
		Assert.True(checker.isLift());
		GameObject.Find("light box").transform.position = new Vector3(5f, 0f, 0f);
		Host.Frames(2);
		Assert.Equal(0f, checker.fChildWeight);
	}

	[Fact]
	public void AFollowerKeepsToItsTargetOnZZero()
	{
		Transform target = new GameObject("target").transform;
		CFollowTarget follower = Make<CFollowTarget>("follower");
		follower.target = target.gameObject;
		target.position = new Vector3(3f, 2f, 5f);
		Host.Frames(1);
		// The follower copies x and y but keeps z at 0.
		Assert.Equal(new Vector3(3f, 2f, 0f), follower.transform.position);
	}

	[Fact]
	public void TheCameraFollowsThePlayerPansAndReturnsAndKeepsItsCullingBox()
	{
		StartStage();
		Camera cam = Find("Camera").GetComponent<Camera>();
		SmoothFollow follow = cam.GetComponent<SmoothFollow>();
		Place(1f);
		Run("frames 100");
		Assert.Equal(1f, cam.transform.position.x, 2);
		Assert.Equal(0.4f, cam.cullingMatrix[0, 0], 4);
		// The culling matrix follows the camera's x: 0.4 on the diagonal, and -0.4 times the
		// camera's x as the offset.
		Assert.Equal(-0.4f * cam.transform.position.x, cam.cullingMatrix[0, 3], 4);

		follow.ChangeTargetAndReturn(Find("key"), 1f);
		// The target is still the player 5 frames after the call, the key by 55, and the player
		// again by 85.
		Run("frames 5");
		Assert.Equal(Find("Player"), follow.target);
		Run("frames 50");
		Assert.Equal(Find("key"), follow.target);
		Assert.True(cam.transform.position.x > 3f);
		Run("frames 30");
		Assert.Equal(Find("Player"), follow.target);
		follow.enabled = false;
		Run("frames 1");
		// With SmoothFollow off, the x diagonal becomes 0.1125.
		Assert.Equal(0.1125f, cam.cullingMatrix[0, 0], 4);
	}

	[Fact]
	public void PostProcessingMovesTheGrainFlickersTheScratchAndHidesTheBgInFog()
	{
		Screen.SetResolution(1920, 720, false);
		CPostProcessing post = Make<CPostProcessing>("Camera");
		foreach (string name in new[] { "NoiseAndGrain", "filter1", "bg" })
			new GameObject(name).transform.parent = post.transform;
		SpriteRenderer scratch = Make<SpriteRenderer>("Scratch");
		scratch.transform.parent = post.transform;
		new GameObject("fog");
		Transform grain = Etc.getChildGameObject(post.gameObject, "NoiseAndGrain").transform;
		Transform filter = Etc.getChildGameObject(post.gameObject, "filter1").transform;
		Host.Frames(1);
		Assert.Equal(1.5f, grain.localScale.y);
		// A fog object in the scene hides the bg child.
		Assert.False(Etc.getChildGameObject(post.gameObject, "bg").activeSelf);

		Vector3 position = grain.localPosition;
		Host.Frames(1);
		Assert.NotEqual(position, grain.localPosition);
		bool shown = false, hidden = false;
		for (int i = 0; i < 10; i++)
		{
			Host.Frames(1);
			shown |= scratch.enabled;
			hidden |= !scratch.enabled;
		}
		Assert.True(shown && hidden);
		// The filter's x scale follows the width over 1280: 1.25 at 1600 in the stage tests, 1.5
		// here, with room up to 1.6.
		Assert.InRange(filter.localScale.x, 1.5f, 1.6f);
		Assert.InRange(filter.localScale.y, 0.8f, 0.9f);
	}
}
