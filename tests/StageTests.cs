/*
 * Plays the example stage through Host commands: touches, key holds, button presses, animation
 * events and frame counts. After each step the tests read the player's place, animator State, last
 * sound and the HUD lives. Saved progress, scene loads, ads and the time scale are checked where a
 * stage ends, pauses or is left.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Stage play (CGame, CPlayer, CController) through the example's stage scene.</summary>
public class StageTests : GameTest
{
	static GameObject Player { get { return Find("Player"); } }
	static CPlayer CPlayer { get { return Player.GetComponent<CPlayer>(); } }
	/// <summary>
	/// As the tests read it: 0 standing, 1 walking, 2 jumping, 5 running, 7 using a switch, 8
	/// pulling, 9 pushing and 11 holding a box.
	/// </summary>
	static int State { get { return Player.GetComponent<Animator>().GetInteger("State"); } }
	static float X { get { return Player.transform.position.x; } }
	static string Lives { get { return Scenes.Lives.text; } }
	static string LastSound { get { return Player.GetComponent<AudioSource>().lastPlayed.name; } }

	/// <summary>Walks into the killer and waits for the respawn.</summary>
	static void Die()
	{
		Place(4.2f);
		// Forty frames cover the death and the respawn at the last checkpoint.
		Run("frames 40");
	}

	/// <summary>In the air after a jump: lands, then grabs the box and lets it go with the given input.</summary>
	static void LandsThenGrabsTheBox(string grab, string letGo)
	{
		Assert.True(Player.transform.position.y > 0.2f);
		Run("frames 60");
		Place(2.9f);
		// Two frames let the player settle at 2.9, then comes the grab input; a held box is
		// parented to the player.
		Run("frames 2", grab, "frames 20");
		Assert.Equal(Player.transform, Find("box").transform.parent);
		Run(letGo, "frames 2");
		Assert.Null(Find("box").transform.parent);
	}

	[Fact]
	public void StartPlacesTheHudByScreenWidthFadesInAndPlaysTheMusic()
	{
		Screen.SetResolution(1600, 720, false);
		StartStage(save: d => d.iVolume = 60);
		// At 1600 wide, the HUD is laid out from the half-width of 800: action button at 700, jump
		// button at 515 and pause button at 760.
		Assert.Equal(new Vector3(700f, -276f, 0f), Find("ActionButton").transform.localPosition);
		Assert.Equal(new Vector3(515f, -276f, 0f), Find("JumpButton").transform.localPosition);
		Assert.Equal(new Vector3(760f, 310f, 0f), Find("PauseButton").transform.localPosition);
		Assert.Equal(1.25f, Find("filter1").transform.localScale.x, 4);
		AudioSource music = Find("CGame").GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		// A saved volume of 60 plays the stage music at 0.3 and the player's sounds at 0.6.
		Assert.Equal(0.3f, music.volume, 4);
		Assert.Equal(0.6f, Player.GetComponent<AudioSource>().volume, 4);
		Assert.InRange(Find("SceneChangeBackGround").GetComponent<SpriteRenderer>().color.a, 0.9f, 1f);
		Run("frames 160");
		// The scene-change cover is nearly opaque at the start and gone after 160 frames.
		Assert.False(Find("SceneChangeBackGround"));
	}

	[Fact]
	public void TheTouchPadAndTheOnScreenButtonsMoveThePlayer()
	{
		StartStage();
		Run("touch 1 400 300", "frames 40");
		float x = X;
		Assert.True(x > 0.2f);
		Run("move 1 360 300", "frames 20");
		Assert.True(X < x);
		// A touch on the right half drives nothing, so x holds to three decimals over 10 frames.
		Run("lift 1", "touch 2 900 300", "frames 30");
		x = X;
		Run("frames 10");
		Assert.Equal(x, X, 3);
		Run("lift 2", "touch 3 100 300", "frames 20");
		Assert.True(X < x - 0.05f);

		Run("lift 3", "frames 20", "press JumpButton", "frames 5");
		Assert.Equal(2, State);
		LandsThenGrabsTheBox("press ActionButton", "unpress ActionButton");
	}

	[Fact]
	public void TheTouchPadGoesLeftOnlyInTheOuterThirtyPercentAndLetsGoInTheRightHalf()
	{
		StartStage();
		Place(1f);
		// 190 and 200 lie on either side of 192, which is thirty percent of the 640-pixel left
		// half of a 1280-wide screen. The first touch walks left, the second right.
		Run("touch 1 190 300", "frames 20");
		float x = X;
		Assert.True(x < 0.95f);
		Run("lift 1", "frames 20", "touch 2 200 300", "frames 20");
		Assert.True(X > x);
		Run("move 2 700 300", "frames 30");
		x = X;
		Run("frames 10");
		Assert.Equal(x, X, 3);
	}

	[Fact]
	public void TheArrowsSpaceAndEKeysPlay()
	{
		StartStage();
		Run("hold RightArrow", "frames 30");
		float x = X;
		Assert.True(x > 0.2f);
		Run("release RightArrow", "hold LeftArrow", "frames 30");
		Assert.True(X < x);
		Run("release LeftArrow", "frames 20", "key Space", "frames 5");
		LandsThenGrabsTheBox("hold E", "release E");
	}

	[Fact]
	public void WalkRunJumpAndLandWithFootstepsByGround()
	{
		StartStage();
		Run("touch 1 400 300", "frames 2");
		Assert.Equal(1, State);
		Run("frames 20");
		Assert.Equal(5, State);
		Assert.Equal("step", LastSound);
		// Retagging the floor WATER switches the footsteps to water sounds and a splash.
		Find("floor").tag = "WATER";
		Run("frames 30");
		Assert.Equal("water step", LastSound);
		Assert.True(Find("WaterSplash"));
		Run("lift 1", "frames 10", "press JumpButton", "frames 10");
		Assert.Equal(2, State);
		Run("frames 60");
		Assert.Equal(0, State);
		Assert.Equal("water land", LastSound);
		Assert.Equal(0.12f, Player.transform.position.y, 2);
	}

	[Fact]
	public void GrabPushAndPullABoxOrACart()
	{
		StartStage();
		GameObject box = Find("box");
		Place(2.3f);
		Run("frames 2", "hold E", "frames 20");
		Assert.Equal(11, State);
		// Holding keeps the player 0.07 from the box's left face, its centre less 0.15; pulling
		// below keeps the same gap.
		Assert.Equal(0.07f, box.transform.position.x - 0.15f - X, 3);
		Run("hold RightArrow", "frames 40");
		Assert.Equal(9, State);
		Assert.True(box.transform.position.x > 2.75f);
		Run("release RightArrow", "hold LeftArrow", "frames 40");
		Assert.Equal(8, State);
		Assert.True(box.transform.position.x < 2.7f);
		Assert.Equal(0.07f, box.transform.position.x - 0.15f - X, 2);

		Run("release LeftArrow", "release E", "frames 2");
		box.tag = "MOVING_CART";
		// Retagged as a cart and fixed at y 0.15, the box rolls with the player but keeps that
		// height.
		box.AddComponent<CFixedPosition>().fFixedPositionY = 0.15f;
		Place(box.transform.position.x - 0.3f);
		Run("frames 2", "hold E", "frames 20");
		float cart = box.transform.position.x;
		Run("hold RightArrow", "frames 20");
		Assert.True(box.transform.position.x > cart + 0.05f);
		Assert.Equal(0.15f, box.transform.position.y, 4);
	}

	[Fact]
	public void AGrabNeedsTheBoxWithinReachAndRoomBehind()
	{
		StartStage();
		Place(2.2f);
		Run("frames 2", "hold E", "frames 20");
		Assert.Null(Find("box").transform.parent);
		Run("release E", "frames 2");
		GameObject wall = new GameObject("wall");
		wall.transform.position = new Vector3(2.2f, 0.15f, 0f);
		wall.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.3f);
		Place(2.32f);
		// From 2.2 the box is out of reach. A wall just behind the player at 2.32 blocks the grab;
		// once the wall is destroyed, the same grab succeeds.
		Run("frames 2", "hold E", "frames 20");
		Assert.Null(Find("box").transform.parent);
		UnityEngine.Object.Destroy(wall);
		Run("release E", "frames 2", "hold E", "frames 20");
		Assert.Equal(Player.transform, Find("box").transform.parent);
	}

	[Fact]
	public void ALeverMovesThePlatformAfterItsDelayAndPansTheCamera()
	{
		StartStage();
		Place(1.1f);
		Run("frames 2", "key E", "frames 20");
		Assert.Equal(7, State);
		// Using the lever sets State 7 and snaps the player to x 1.0.
		Assert.Equal(1.0f, X, 4);
		// The switch acts on the animation event, not the key: only then does the lever play its
		// on animation and sound.
		Run("event Player Ani_UseSwitch");
		Assert.Equal("GearStick on", Find("lever").GetComponent<Animation>().playing);
		Assert.Equal("lever on", Find("lever").GetComponent<AudioSource>().lastPlayed.name);
		Run("frames 40");
		Assert.Equal(Find("platform"), Find("Camera").GetComponent<SmoothFollow>().target);
		// Forty frames later the camera watches the platform, which has not left 0.6 yet. It moves
		// within the next 40 frames, and the camera is back on the player 60 frames after that.
		Assert.Equal(0.6f, Find("platform").transform.position.y, 4);
		Run("frames 40");
		Assert.True(Find("platform").transform.position.y > 0.6f);
		Run("frames 60");
		Assert.Equal(Player, Find("Camera").GetComponent<SmoothFollow>().target);
	}

	[Fact]
	public void ALeverSwitchedOffBeforeItsDelayLeavesThePlatformStill()
	{
		StartStage();
		// Switching off 20 frames after switching on cancels the delayed move.
		Run("event lever onSwitch", "frames 20", "event lever offSwitch", "frames 60");
		Assert.Equal(0.6f, Find("platform").transform.position.y, 4);
	}

	[Fact]
	public void ALeverStunsThePlayerForTwoAndAHalfSecondsPlusItsDelay()
	{
		StartStage();
		Place(1.1f);
		// Even while holding right, the player stays at 1.0 for 170 frames after the event, and
		// walks within 110 more.
		Run("frames 2", "key E", "frames 20", "event Player Ani_UseSwitch", "frames 150", "hold RightArrow", "frames 20");
		Assert.Equal(1.0f, X, 4);
		Run("frames 110");
		Assert.True(X > 1.05f);
	}

	[Fact]
	public void AnElevatorRisesWithItsAnimationAndSound()
	{
		StartStage();
		GameObject lift = new GameObject("elevator");
		lift.transform.position = new Vector3(0.3f, 0.1f, 0f);
		lift.AddComponent<BoxCollider2D>().isTrigger = true;
		lift.AddComponent<Animation>();
		AudioSource sound = lift.AddComponent<AudioSource>();
		new GameObject("TargetPosition").transform.parent = lift.transform;
		CMoveObject move = lift.AddComponent<CMoveObject>();
		move.bMove = false;
		move.destination = new Vector3(0.3f, 1.1f);
		CElevator elevator = lift.AddComponent<CElevator>();
		elevator.audios = new[] { new AudioClip("open"), new AudioClip("close"), new AudioClip("moving") };
		// The elevator is built after the stage starts. Its first frames tag it ELEVATOR and play
		// the lowered-end animation.
		Run("frames 2");
		Assert.Equal("ELEVATOR", lift.tag);
		Assert.Equal("elevator down end", lift.GetComponent<Animation>().playing);

		// The use event starts the up animation and disables the elevator until the ride ends.
		Run("key E", "frames 30", "event Player Ani_UseSwitch");
		Assert.Equal("elevator up", lift.GetComponent<Animation>().playing);
		Assert.False(elevator.isEnable);
		Run("event elevator Ani_DoorCloseSound");
		Assert.Equal("close", sound.lastPlayed.name);
		// The mover starts only after the motion-finish event. The moving sound then loops at a
		// volume between 0.05 and 0.5, and stops on arrival at 1.1.
		Run("event elevator Finish_ElevatorUpDownMotion", "frames 30");
		Assert.True(sound.isPlaying && sound.loop);
		Assert.InRange(sound.volume, 0.05f, 0.5f);
		Run("frames 200");
		Assert.Equal(1.1f, lift.transform.position.y, 4);
		Assert.Equal("elevator up end", lift.GetComponent<Animation>().playing);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void APressureButtonAndATriggerAreaRunTheirEventsWithDelays()
	{
		StartStage();
		GameObject pad = new GameObject("pad");
		pad.transform.position = new Vector3(0.5f, 0.05f, 0f);
		pad.AddComponent<BoxCollider2D>().isTrigger = true;
		pad.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.1f);
		GameObject top = new GameObject("button1");
		top.transform.parent = pad.transform;
		CTriggerButton button = pad.AddComponent<CTriggerButton>();
		button.fTriggerOffDelay = 0.5f;
		CMoveObject platform = Find("platform").GetComponent<CMoveObject>();
		button.TriggerOn.Add(new EventDelegate(platform, "isMoveOn"));
		button.TriggerOff.Add(new EventDelegate(platform, "isMoveStop"));

		GameObject area = new GameObject("area");
		area.transform.position = new Vector3(-0.5f, 0.15f, 0f);
		area.AddComponent<BoxCollider2D>().isTrigger = true;
		area.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		CTriggerArea trigger = area.AddComponent<CTriggerArea>();
		trigger.TriggerObjectTags = new[] { "Player" };
		trigger.fTriggerOnDelay = 0.5f;
		trigger.TriggerOn.Add(new EventDelegate(platform, "isRotationOn"));

		Place(0.5f);
		// Standing on the pad presses its button1 child down to y 0 and starts the platform.
		Run("frames 3");
		Assert.True(platform.bMove);
		Assert.Equal(0f, top.transform.localPosition.y);
		Place(0f);
		Run("frames 3");
		// Stepping off raises the button to 0.15 at once, but the off event waits its 0.5 delay.
		// The platform still moves after 3 frames and has stopped 40 frames later.
		Assert.Equal(0.15f, top.transform.localPosition.y);
		Assert.True(platform.bMove);
		Run("frames 40");
		Assert.False(platform.bMove);

		Place(-0.5f);
		Run("frames 3");
		Assert.False(platform.bRotation);
		Run("frames 40");
		Assert.True(platform.bRotation);
	}

	[Fact]
	public void AKillerCostsALifeAndTheReachedCheckpointComesBackReset()
	{
		StartStage();
		Place(3.4f);
		Run("frames 2");
		Assert.Equal(1, CPlayer.CheckPoint);
		Find("box").transform.position = new Vector3(3f, 0.15f, 0f);
		Place(4.2f);
		Run("frames 2");
		Assert.True(CPlayer.isDie());
		Run("frames 40");
		Assert.False(CPlayer.isDie());
		// Dying after reaching the checkpoint at 3.4 respawns the player there and puts the moved
		// box back at 2.6.
		Assert.Equal(3.4f, X, 2);
		Assert.Equal(2.6f, Find("box").transform.position.x, 4);
		// The lives label still reads x3 right after the respawn and drops to x2 80 frames later.
		Assert.Equal("x3", Lives);
		Run("frames 80");
		Assert.Equal("x2", Lives);
	}

	[Fact]
	public void AKeyIsPickedUpAndComesBackWithItsCheckpoint()
	{
		StartStage();
		Place(3.4f);
		Run("frames 2");
		Place(5f);
		Run("frames 2");
		Assert.False(Find("key"));
		Assert.True(CPlayer.hasKey);
		Assert.Equal("key", LastSound);
		Die();
		// The checkpoint was reached before the key, so dying gives back the key and clears
		// hasKey.
		Assert.True(Find("key"));
		Assert.False(CPlayer.hasKey);
	}

	[Fact]
	public void APresserOrAnEnemyLightKillsThePlayer()
	{
		// sceneLoaded handlers run as the stage loads, so the light is there from the start. It is
		// removed in finally so that later loads do not get it.
		Action<Scene, LoadSceneMode> addLight = (scene, mode) =>
		{
			GameObject light = new GameObject("enemy light");
			light.transform.position = new Vector3(-1.5f, 0.2f, 0f);
			light.AddComponent<DynamicLight2D.DynamicLight>().radius = 0.3f;
		};
		SceneManager.sceneLoaded += addLight;
		try
		{
			StartStage();
		}
		finally
		{
			SceneManager.sceneLoaded -= addLight;
		}
		Place(-1.5f);
		Run("frames 3");
		Assert.Equal(1, CPlayer.iDeathCount);
		Run("frames 40");

		GameObject presser = new GameObject("presser");
		// A trigger collider on layer 4 kills the player as a presser.
		presser.layer = 4;
		presser.transform.position = new Vector3(1.5f, 0.2f, 0f);
		presser.AddComponent<BoxCollider2D>().isTrigger = true;
		Place(1.5f);
		Run("frames 3");
		Assert.Equal(2, CPlayer.iDeathCount);
	}

	[Fact]
	public void OutOfLivesTheRetryOverlayRestartsOrContinuesAfterTheAd()
	{
		StartStage();
		Place(3.4f);
		Run("frames 2");
		Die();
		Die();
		Die();
		Run("frames 60");
		// Three deaths use up the lives, and 60 frames later the retry overlay shows with x0.
		Assert.True(Find("RetryUI"));
		Assert.Equal(1f, Find("restart").GetComponent<UISprite>().alpha);
		Assert.Equal("x0", Lives);
		Assert.True(CPlayer.isDie());

		Run("click continue", "frames 40");
		Assert.Contains("ad: rewardedVideo", Output.ToString());
		Assert.False(CPlayer.isDie());
		// Continue shows a rewarded ad, clears the death count and respawns at the checkpoint;
		// restart below goes back to checkpoint 0 at x 0.
		Assert.Equal(0, CPlayer.iDeathCount);
		Assert.Equal(3.4f, X, 2);
		Assert.False(Find("RetryUI"));

		Die();
		Die();
		Die();
		Run("click restart", "frames 40");
		Assert.False(CPlayer.isDie());
		Assert.Equal(0, CPlayer.CheckPoint);
		Assert.Equal(0f, X, 2);
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndPlayResumes()
	{
		StartStage(save: d => d.iVolume = 60);
		Run("frames 150", "click PauseButton", "hold RightArrow", "frames 20");
		Assert.True(Find("PauseUI"));
		Assert.Equal(0f, Time.timeScale);
		// While paused the time scale is 0, so holding right leaves the player at x 0, and the
		// player and music sources are muted.
		Assert.Equal(0f, X, 3);
		Assert.True(Player.GetComponent<AudioSource>().mute);
		Assert.True(Find("CGame").GetComponent<AudioSource>().mute);

		Run("click Play", "frames 40");
		Assert.False(Find("PauseUI"));
		// Play resumes at the stage's time scale of 0.8 with the saved volumes, and Escape during
		// play then leaves for Main.
		Assert.Equal(0.8f, Time.timeScale);
		Assert.False(Player.GetComponent<AudioSource>().mute);
		Assert.Equal(0.6f, Player.GetComponent<AudioSource>().volume, 4);
		Assert.Equal(0.3f, Find("CGame").GetComponent<AudioSource>().volume, 4);
		Assert.True(X > 0.2f);

		Run("release RightArrow", "hold LeftArrow", "key Escape", "frames 2");
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void GoingToTheBackgroundPausesAndSavesAndExitLeaves()
	{
		StartStage();
		Run("frames 150");
		Die();
		Run("background");
		Assert.True(Find("PauseUI"));
		// Going to the background pauses and saves, so the one death is already stored; Exit then
		// restores the time scale to 0.8.
		Assert.Equal(1, Progress.iDeathCount);
		Run("click Exit", "frames 1");
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Equal(0.8f, Time.timeScale);
	}

	[Fact]
	public void AtTheFinishThePlayerWalksInTheDoorAndTheNextStageLoads()
	{
		StartStage();
		Place(5.6f);
		Run("touch 1 400 300", "frames 20", "lift 1", "frames 70");
		// Walking past the finish ends at the door at 6.4, standing, with the _Cut material value
		// at 0.3 or more.
		Assert.Equal(6.4f, X, 3);
		Assert.Equal(0, State);
		Assert.True(CPlayer.playerMatrial.GetFloat("_Cut") >= 0.3f);
		Run("frames 30");
		Assert.Contains("ad: video", Output.ToString());
		// Thirty frames later a video ad has shown, one clear is saved and 1-2 has loaded.
		Assert.Equal(1, Progress.iClearStageCount);
		Assert.Equal("1-2", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("1-6", -1, "movie_2-1")]
	[InlineData("1-6", 0, "2-1")]
	[InlineData("2-6", -1, "movie_3-1 Choise")]
	[InlineData("3-6", -1, "4-1")]
	[InlineData("4-6", -1, "movie_ending Choise")]
	[InlineData("4-6", 0, "movie_1-1")]
	public void AChaptersLastStageLeadsToTheNextStory(string stage, int nextStory, string next)
	{
		// From the rows: 1-6 and 2-6 lead to the next chapter's story scene while its number is
		// -1, and 1-6 leads to 2-1 when it is 0. 3-6 leads to 4-1. 4-6 leads to the ending scene,
		// or to movie_1-1 with the stories at 0.
		StartStage(stage, d => { d.iClearStageCount = 5; d.iStoryChapter2Number = d.iStoryChapter3Number = d.iStoryChapter4Number = nextStory; });
		Place(6.4f);
		Run("frames 80");
		CSaveGame.SaveData saved = MultiPlayMenuManager.Instance.mProgress.data;
		Assert.Equal(next, SceneManager.GetActiveScene().name);
		if (stage != "3-6")
			Assert.InRange(saved.iStoryChapter1Number, 0, 2);
		// The stored clear count is the larger of the saved 5 and the stage's index in
		// Host.BuildList.
		Assert.Equal(Math.Max(5, Array.IndexOf(Host.BuildList, stage)), Progress.iClearStageCount);
	}
}
