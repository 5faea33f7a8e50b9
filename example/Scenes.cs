/*
 * Builds the title scene's and a stage's objects in code when Host sees the scene load. Small
 * helpers make a named child at a local position and give it a sprite, label, button or 2D box;
 * the two builders combine them into the menu panels and one fixed stage. Names matter because
 * scripts find objects by name and buttons call their target's methods by name.
 */
using System.Linq;
using Prime31;
using UnityEngine;

/// <summary>
/// Builds in code the objects that a scene holds and that the scripts look up, wired as a scene
/// stores them. Art is left out: sprites and clips are blank.
/// </summary>
public static class Scenes
{
	public const int PLAYER_LAYER = 9;
	public const int LIGHT_COLLIDER_LAYER = 8;
	public const int PLATFORM_MASK = 269223953;
	/// <summary>
	/// Horizontal gap between stage buttons: stage i sits at i*320, so "2-1" (i 6) is at 1920.
	/// </summary>
	public const float STAGE_SPACING = 320f;

	/// <summary>The lives counter of the stage last built; it is hidden between deaths.</summary>
	public static UILabel Lives;

	static GameObject obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// Set after parenting, so x and y are relative to the parent; with no parent the object
		// stays at the root.
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static UISprite sprite(string name, GameObject parent, float alpha = 1f)
	{
		UISprite s = obj(name, parent).AddComponent<UISprite>();
		s.alpha = alpha;
		return s;
	}

	static UILabel label(string name, GameObject parent, string text, float alpha = 1f)
	{
		UILabel l = obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		l.alpha = alpha;
		return l;
	}

	/// <summary>A sprite with a collider whose UIButton calls the target's method by name.</summary>
	static GameObject button(string name, GameObject parent, MonoBehaviour target, string method, float alpha = 1f)
	{
		GameObject b = sprite(name, parent, alpha).gameObject;
		b.AddComponent<BoxCollider>();
		// The target's public parameterless method is found by name when the button is clicked,
		// not when it is built.
		b.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return b;
	}

	static BoxCollider2D box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = trigger;
		return c;
	}

	static CCheckPoint checkPoint(string name, float x)
	{
		// At y 0.15 the 0.4 by 0.3 trigger spans y 0 to 0.3, standing on the floor's top.
		GameObject go = obj(name, null, x, 0.15f);
		box(go, 0.4f, 0.3f, true);
		// The name must end in the number CCheckPoint parses into the player's CheckPoint.
		return go.AddComponent<CCheckPoint>();
	}

	/// <summary>A trigger area that runs its TriggerOn once, when the player walks in.</summary>
	static void playerArea(string name, float x, params EventDelegate[] on)
	{
		// Centred at y 0.5, the 0.2 by 1 trigger covers y 0 to 1 above the floor.
		GameObject go = obj(name, null, x, 0.5f);
		box(go, 0.2f, 1f, true);
		CTriggerArea area = go.AddComponent<CTriggerArea>();
		area.onlyOnce = true;
		area.TriggerObjectTags = new[] { "Player" };
		area.TriggerOn.AddRange(on);
	}

	/// <summary>The title menu: the manager kept across loads, and the Main, StageSelect, Setting and
	/// Exit panels under the object that holds CUI.</summary>
	public static void BuildMain()
	{
		// Made on every load of Main; MultiPlayMenuManager's Awake destroys this copy when one
		// already survives from an earlier load.
		obj("MultiPlayMenuManager").AddComponent<MultiPlayMenuManager>();
		GameObject root = obj("UI Root");
		CUI cui = root.AddComponent<CUI>();
		AudioSource music = root.AddComponent<AudioSource>();
		music.clip = new AudioClip("title music");
		music.Play();	// the scene's source plays on awake

		GameObject main = obj("Main", root);
		// The title art starts fully transparent, as does the start label below.
		obj("character", main).AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		obj("Title", main).AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		GameObject tab = label("TabToStart", main, "TAP TO START", 0f).gameObject;
		tab.AddComponent<BoxCollider>();
		// A label rather than a sprite, so it gets its collider and button here instead of through
		// button().
		tab.AddComponent<UIButton>().onClick.Add(new EventDelegate(cui, "Button_TabToStart"));
		button("Main_backbutton", main, cui, "Button_ExitButton", 0f);
		button("SettingButton", main, cui, "Button_Setting", 0f);

		GameObject select = obj("StageSelect", root);
		sprite("Title", select).spriteName = "chapter01";
		for (int i = 0; i < 6; i++)
			sprite("PageNumber (" + i + ")", select);
		button("Stage_backbutton", select, cui, "Button_BackButton");
		GameObject menu = obj("StageMenu", select);
		menu.AddComponent<UIPanel>();
		menu.AddComponent<UIScrollView>();
		GameObject wrap = obj("UIWrap Content", menu);
		wrap.AddComponent<UICenterOnChild>();
		for (int i = 0; i < 24; i++)
		{
			string stage = (i / 6 + 1) + "-" + (i % 6 + 1);
			// Each stage button calls a method named from its stage, e.g. "2-3" calls
			// pressStage2_3.
			GameObject b = button("Stage_" + stage, wrap, cui, "pressStage" + stage.Replace('-', '_'));
			b.transform.localPosition = new Vector3(i * STAGE_SPACING, 0f, 0f);
			b.AddComponent<CStageButton>();
			label("Label", b, stage);
			sprite("lock", b);
		}

		GameObject setting = obj("Setting", root);
		label("VolumeVal", setting, "100%");
		GameObject volume = obj("VolumeContorl", setting);
		volume.AddComponent<UISprite>();
		// VolumeChange runs only when the slider's value actually changes.
		volume.AddComponent<UISlider>().onChange.Add(new EventDelegate(cui, "VolumeChange"));
		button("Setting_backbutton", setting, cui, "Button_BackButton");
		label("Label", button("GoogleButton", setting, cui, "Login_Out"), "SIGN IN");
		button("AchievementButton", setting, cui, "ShowAchievements");
		button("QuavovoButton", setting, cui, "ShowMoreApps");

		GameObject exit = obj("Exit", root);
		label("ExitLabel", exit, "QUIT?");
		button("Exit_Yes", exit, cui, "Button_AppQuit");
		button("Exit_No", exit, cui, "Button_BackButton");
	}

	/// <summary>One stage layout for every "C-S": left to right the start checkpoint, a lever that
	/// moves a platform, a box, the second checkpoint, a killer, a key, the finish area and the door,
	/// on a floor from x -2 to 8 whose top is y 0.</summary>
	public static void BuildStage()
	{
		GameObject game = obj("CGame");
		CGame cgame = game.AddComponent<CGame>();
		game.AddComponent<AudioSource>().clip = new AudioClip("stage music");
		GameObject cam = obj("Camera", game);
		cam.AddComponent<Camera>();
		cam.AddComponent<SmoothFollow>();
		cam.AddComponent<CPostProcessing>();
		obj("NoiseAndGrain", cam);
		obj("Scratch", cam).AddComponent<SpriteRenderer>();
		obj("filter1", cam);
		obj("SceneChangeBackGround", cam).AddComponent<SpriteRenderer>().color = Color.black;
		obj("bg", cam);

		GameObject hp = obj("HPUI");
		sprite("Icon", hp);
		// Starts at x3; this label is the one Host.Show reports.
		Lives = label("Label", hp, "x3");
		GameObject controller = obj("Controller");
		controller.AddComponent<CController>();
		foreach (string name in new[] { "ActionButton", "JumpButton" })
		{
			GameObject b = sprite(name, controller).gameObject;
			b.AddComponent<UIEventTrigger>();
			b.AddComponent<BoxCollider>();
		}
		GameObject retry = obj("RetryUI");
		obj("filter2", retry).AddComponent<SpriteRenderer>();
		label("R_Label", button("restart", retry, cgame, "onClickRestart"), "RESTART");
		label("C_Label", button("continue", retry, cgame, "onClickContinue"), "CONTINUE");
		GameObject pause = obj("PauseUI");
		obj("filter2", pause).AddComponent<SpriteRenderer>();
		label("P_Label", button("Play", pause, cgame, "onClickPlayButton"), "PLAY");
		label("E_Label", button("Exit", pause, cgame, "onClickExitButton"), "EXIT");
		// At the root, outside both overlays; OnPuase must match the CGame method name exactly.
		button("PauseButton", null, cgame, "OnPuase");

		GameObject player = obj("Player", null, 0f, 0.13f);
		player.tag = "Player";
		player.layer = PLAYER_LAYER;
		player.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		// CharacterController2D requires a BoxCollider2D and Rigidbody2D, so the collider sized
		// next is the one that requirement adds.
		player.AddComponent<CharacterController2D>().platformMask = PLATFORM_MASK;
		// At scale 0.25 the box is 0.12 by 0.25 in the world; centred at y 0.13 its bottom is at
		// 0.005, within the controller's 0.01 skin of the floor top.
		player.GetComponent<BoxCollider2D>().size = new Vector2(0.48f, 1f);
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		obj("miriam", player);
		GameObject baseBody = obj("BaseBody", player);
		baseBody.layer = PLAYER_LAYER;
		baseBody.AddComponent<CircleCollider2D>().radius = 0.2f;
		// Unity runs Awake inside AddComponent, so adding CPlayer after the controller, animator,
		// audio source and child objects means they all exist when it wakes.
		CPlayer cplayer = player.AddComponent<CPlayer>();
		cplayer.playerMatrial = new Material();
		// Nine blank clips, one per name, kept in this order.
		cplayer.sounds = new[] { "step", "land", "water step", "water land", "metal step", "metal land", "wood step", "wood land", "key" }
			.Select(n => new AudioClip(n)).ToArray();
		GameObject splash = obj("WaterSplash");
		splash.AddComponent<ParticleSystem>();
		splash.SetActive(false);
		cplayer.WaterFootStepEffect_prefab = splash;

		GameObject lightCollider = obj("PlayerLightCollider");
		lightCollider.layer = LIGHT_COLLIDER_LAYER;
		lightCollider.AddComponent<CircleCollider2D>().radius = 0.05f;
		lightCollider.GetComponent<CircleCollider2D>().isTrigger = true;
		lightCollider.AddComponent<CFollowTarget>().target = player;

		// Centred at (3, -0.5), the 10 by 1 box spans x -2 to 8 with its top at y 0.
		box(obj("floor", null, 3f, -0.5f), 10f, 1f, false);

		CCheckPoint startPoint = checkPoint("checkPoint_0", 0f);

		GameObject platform = obj("platform", null, 1.8f, 0.6f);
		platform.tag = "TRANSPORT";
		box(platform, 0.6f, 0.1f, false);
		CMoveObject move = platform.AddComponent<CMoveObject>();
		move.fMoveSpeed = 0.5f;
		// The platform moves between returnPosition and destination, a rise of 0.9 from y 0.6 to
		// 1.5.
		move.destination = new Vector3(1.8f, 1.5f);
		move.returnPosition = new Vector3(1.8f, 0.6f);

		GameObject lever = obj("lever", null, 1.2f, 0.25f);
		box(lever, 0.4f, 0.5f, true);
		lever.AddComponent<Animation>();
		lever.AddComponent<AudioSource>();
		obj("TargetPosition", lever, -0.2f, 0f);
		CGearStick stick = lever.AddComponent<CGearStick>();
		stick.onSoundClip = new AudioClip("lever on");
		stick.offSoundClip = new AudioClip("lever off");
		stick.Camera = cam.GetComponent<Camera>();
		stick.ShowCameraTarget = platform;
		stick.fTriggerOnDelay = 1f;
		// The lever switches the platform through delegates: on starts it, off stops it.
		stick.TriggerOn.Add(new EventDelegate(move, "isMoveOn"));
		stick.TriggerOff.Add(new EventDelegate(move, "isMoveStop"));

		GameObject crate = obj("box", null, 2.6f, 0.15f);
		crate.tag = "BOX";
		box(crate, 0.3f, 0.3f, false);
		// A Rigidbody2D left dynamic, unlike the player's, which the controller makes kinematic.
		crate.AddComponent<Rigidbody2D>();
		crate.AddComponent<CObject>();

		CCheckPoint secondPoint = checkPoint("checkPoint_1", 3.4f);

		GameObject killer = obj("killer", null, 4.2f, 0.05f);
		killer.tag = "KILLER";
		box(killer, 0.2f, 0.1f, true);

		GameObject key = obj("key", null, 5f, 0.3f);
		key.tag = "KEY";
		box(key, 0.15f, 0.15f, true);
		key.AddComponent<CKey>();

		playerArea("finish", 5.8f, new EventDelegate(cplayer, "onFinishPoint"));
		// The door runs its delegates in list order: the door animation first, then gameClear.
		playerArea("door", 6.4f, new EventDelegate(cplayer, "onInDoorPlayerAnimation"), new EventDelegate(cgame, "gameClear"));

		// Set last because every object must exist first. Respawning at the start resets the
		// lever, platform, box and key; at the second checkpoint only the box and key, so the
		// lever and platform keep their state.
		startPoint.InitObjects = new[] { lever, platform, crate, key };
		secondPoint.InitObjects = new[] { crate, key };
	}
}
