/*
 * Runs one stage of a Unity game. Awake finds the HP, retry and pause panels, the on-screen
 * buttons and every audio source by name, sizes them to the screen and hides them. Update then
 * steps the fade of each panel and of the scene cover, respawns the player after a death
 * animation, and turns left-half touches into move commands. Button callbacks only set flags and
 * values that the per-frame process methods read, and the player component's death count is
 * checked against MAX_LIFE. Clearing the stage fades the cover in, runs an ad through
 * MultiPlayMenuManager, then requestNextStage saves progress and loads a story scene or the next
 * build index.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using DynamicLight2D;

public class CGame : MonoBehaviour {
	/// <summary>
	/// Once deaths reach this value the retry panel replaces respawning. The HP label shows
	/// MAX_LIFE minus deaths, taken from strHp, which only has entries for 0 to 5.
	/// </summary>
	public const int		MAX_LIFE = 3;

	private Camera			cam;

	private CPlayer			player;

	/// <summary>
	/// Touch steering state: the finger that began on the left half, the x it was last re-based at,
	/// and the direction it currently asks for.
	/// </summary>
	private float			moveStartTouchX;
	private bool			moveTouchRight;
	/// <summary>
	/// A value of -1 means no finger is steering, so processTouch cancels movement.
	/// </summary>
	private int				iMoveTouchId;

	private GameObject		SceneChangeBackGround;

	/// <summary>
	/// While true the cover sprite fades out (stage start); gameClear sets it false so the cover
	/// fades in instead.
	/// </summary>
	private bool			SceneStart = true;

	private	string[]		strHp;

	private	GameObject		HPUI;
	private UILabel			HpCount;
	private UISprite		HpIcon;
	private bool			isShowHp;
	/// <summary>
	/// Seconds since the HP panel was requested; processHpUI drives both its fade-in and the moment
	/// the label changes.
	/// </summary>
	private float			fShowHpTime;

	private	GameObject		RetryUI;
	private SpriteRenderer	RetryUIfilter;
	private UISprite		restartSprite;
	private UILabel			restartLabel;
	private UISprite		continueSprite;
	private UILabel			continueLabel;
	private bool			isShowRetry;
	private float			fShowRetryTime;

	private GameObject		pauseButton;
	private GameObject		PauseUI;
	private SpriteRenderer	PauseUIfilter;
	private UISprite		playSprite;
	private UILabel			playLabel;
	private UISprite		exitSprite;
	private UILabel			exitLabel;
	private bool			isShowPause;
	private float			fShowPauseTime;

	private GameObject		Controller;
	private GameObject		ActionButton;
	private GameObject		JumpButton;
	private AudioSource		sounder;
	/// <summary>
	/// Filled in Awake: every AudioSource in the scene with its original mute and volume,
	/// index-aligned, so PlaySound can restore each source's own mute instead of unmuting all of
	/// them.
	/// </summary>
	private AudioSource[]	audios;
	private bool[]			default_mute;
	private float[]			default_volume;

	[HideInInspector]
	public GameObject[]		InitObjects;

	[HideInInspector]
	public CCheckPoint[]	checkPoints;

	private bool			isGameClear;

	/// <summary>
	/// Blocks a second ad request from repeated Continue taps until AD_Complate clears it.
	/// </summary>
	private bool			isAlreadyContinueClick;

	void Awake() {
		Application.targetFrameRate = 50;

		Etc.CalculateSize();

		sounder	= GetComponent<AudioSource>();

		player	= GameObject.Find("Player").GetComponent<CPlayer>();

		HPUI		= GameObject.Find("HPUI");

		Controller	= GameObject.Find("Controller");
		// Passing true includes inactive children, so the buttons are found even while hidden.
		Transform[] buttons = Controller.transform.GetComponentsInChildren<Transform>(true);
		for (int i=0; i<buttons.Length; ++i) {
			if (buttons[i].gameObject.name == "ActionButton") {
				ActionButton	= buttons[i].gameObject;
			} else if (buttons[i].gameObject.name == "JumpButton") {
				JumpButton		= buttons[i].gameObject;
			}
		}

		// Buttons are anchored from the right edge: with fScreenWidth 1280 the action button sits
		// at x 540 and the jump button at x 355.
		ActionButton.transform.localPosition	= new Vector3(Etc.fScreenWidth * 0.5f - 100.0f, -276.0f, 0.0f);
		JumpButton.transform.localPosition		= new Vector3(Etc.fScreenWidth * 0.5f - 285.0f, -276.0f, 0.0f);
		ActionButton.GetComponent<BoxCollider>().center	= new Vector3(0.0f, 5.0f);
		JumpButton.GetComponent<BoxCollider>().center	= new Vector3(0.0f, 5.0f);
		ActionButton.GetComponent<BoxCollider>().size	= new Vector3(110.0f, 111.0f, 0.0f);
		JumpButton.GetComponent<BoxCollider>().size		= new Vector3(110.0f, 111.0f, 0.0f);

		Transform[] HpUIObjects = HPUI.transform.GetComponentsInChildren<Transform>(true);
		for (int i=0; i<HpUIObjects.Length; ++i) {
			if (HpUIObjects[i].gameObject.name == "Icon") {
				HpIcon		= HpUIObjects[i].GetComponent<UISprite>();
			} else if (HpUIObjects[i].gameObject.name == "Label") {
				HpCount		= HpUIObjects[i].GetComponent<UILabel>();
			}
		}
		HpIcon.alpha	= 0;
		HpCount.alpha	= 0;
		float fScreenHalfWidth  = Etc.fScreenWidth * 0.5f;
		float fScreenHalfHeight = Etc.fScreenHeight * 0.5f;
		// Pins the HP panel to the top-left corner, 40 units in from the left and 50 down from the
		// top.
		HPUI.transform.localPosition	= new Vector3(-fScreenHalfWidth+40.0f, fScreenHalfHeight-50.0f, HPUI.transform.localPosition.z);
		strHp		= new string[6]{"x0", "x1", "x2", "x3", "x4", "x5"};
		// Starts the label at "x3", the full life count.
		HpCount.text	= strHp[MAX_LIFE];
		HPUI.SetActive(false);

		float WidthRate	= Etc.fScreenWidth/1280.0f;
		// The dimming filters are only widened on screens wider than 1280 (1920 gives 1.5);
		// narrower screens keep scale 1.
		float Scale		= (WidthRate>1.0f)?(WidthRate):(1.0f);
		RetryUI		= GameObject.Find("RetryUI");
		Transform[] RetryObjects = RetryUI.transform.GetComponentsInChildren<Transform>(true);
		for (int i=0; i<RetryObjects.Length; ++i) {
			if (RetryObjects[i].gameObject.name == "restart") {
				restartSprite	= RetryObjects[i].GetComponent<UISprite>();
			} else if (RetryObjects[i].gameObject.name == "R_Label") {
				restartLabel	= RetryObjects[i].GetComponent<UILabel>();
			} else if (RetryObjects[i].gameObject.name == "continue") {
				continueSprite	= RetryObjects[i].GetComponent<UISprite>();
			} else if (RetryObjects[i].gameObject.name == "C_Label") {
				continueLabel= RetryObjects[i].GetComponent<UILabel>();
			} else if (RetryObjects[i].gameObject.name == "filter2") {
				RetryUIfilter	= RetryObjects[i].GetComponent<SpriteRenderer>();
			}
		}
		RetryUIfilter.transform.localScale	= new Vector3(RetryUIfilter.transform.localScale.x*Scale,
														  RetryUIfilter.transform.localScale.y,
														  RetryUIfilter.transform.localScale.z);
		// With no tween target, NGUI's press/hover colour tween does not touch these buttons, so
		// their look is left to the alpha fades here.
		restartSprite.GetComponent<UIButton>().tweenTarget	= null;
		continueSprite.GetComponent<UIButton>().tweenTarget	= null;
		// Retry elements start transparent because processRetryUI fades them in from a timer at 0.
		restartSprite.alpha	= restartLabel.alpha	= 0.0f;
		continueSprite.alpha = continueLabel.alpha	= 0.0f;
		Color	fcolor	= RetryUIfilter.color;
		fcolor.a	= 0.0f;
		RetryUIfilter.color = fcolor;
		RetryUI.SetActive(false);

		PauseUI		= GameObject.Find("PauseUI");
		Transform[] PauseObjects = PauseUI.transform.GetComponentsInChildren<Transform>(true);
		for (int i=0; i<PauseObjects.Length; ++i) {
			if (PauseObjects[i].gameObject.name == "Play") {
				playSprite	= PauseObjects[i].GetComponent<UISprite>();
			} else if (PauseObjects[i].gameObject.name == "P_Label") {
				playLabel	= PauseObjects[i].GetComponent<UILabel>();
			} else if (PauseObjects[i].gameObject.name == "Exit") {
				exitSprite	= PauseObjects[i].GetComponent<UISprite>();
			} else if (PauseObjects[i].gameObject.name == "E_Label") {
				exitLabel	= PauseObjects[i].GetComponent<UILabel>();
			} else if (PauseObjects[i].gameObject.name == "filter2") {
				PauseUIfilter	= PauseObjects[i].GetComponent<SpriteRenderer>();
			}
		}
		PauseUIfilter.transform.localScale	= new Vector3(PauseUIfilter.transform.localScale.x*Scale,
														  PauseUIfilter.transform.localScale.y,
														  PauseUIfilter.transform.localScale.z);
		pauseButton	= GameObject.Find("PauseButton");
		pauseButton.transform.localPosition	= new Vector3(fScreenHalfWidth-40.0f, fScreenHalfHeight-50.0f);

		playSprite.GetComponent<UIButton>().tweenTarget	= null;
		exitSprite.GetComponent<UIButton>().tweenTarget	= null;
		// Pause elements start opaque because OnPuase shows the panel at full alpha at once and
		// processPauseUI only fades it out.
		playSprite.alpha	= playLabel.alpha	= 1.0f;
		exitSprite.alpha	= exitLabel.alpha	= 1.0f;
		fcolor	= PauseUIfilter.color;
		fcolor.a	= 1.0f;
		PauseUIfilter.color = fcolor;
		PauseUI.SetActive(false);

		DynamicLight[] lights = FindObjectsOfType(typeof(DynamicLight)) as DynamicLight[];
		audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		default_mute = new bool[audios.Length];
		default_volume = new float[audios.Length];
		float master_volume = 1.0f;
		// iVolume is a percentage: 80 gives a master factor of 0.8, so a source at volume 0.5
		// plays at 0.4.
		if (MultiPlayMenuManager.Instance) {
			master_volume = MultiPlayMenuManager.Instance.mProgress.data.iVolume*0.01f;
		}
		for (int i=0; i<audios.Length; ++i) {
			// The original mute and volume are recorded before scaling, so later restores use the
			// scene's authored values.
			default_mute[i] = audios[i].mute;
			default_volume[i] = audios[i].volume;
			audios[i].volume = audios[i].volume * master_volume;
		}

		checkPoints	= FindObjectsOfType(typeof(CCheckPoint)) as CCheckPoint[];
		player.registerLightEvent(lights);
		
		cam	= Etc.getChildGameObject(this.gameObject, "Camera").GetComponent<Camera>();
		SceneChangeBackGround	= Etc.getChildGameObject(this.gameObject, "SceneChangeBackGround");
		
		SceneStart	= true;
		isGameClear	= false;
		isShowHp	= false;
		iMoveTouchId	= -1;
		isAlreadyContinueClick = false;
	}

	void Start () {
		// Without an AudioSource on this object, the looping music and the achievement unlock are
		// both skipped.
		if ( ! sounder) {
			return;
		}

		float master_volume = 1.0f;
		if (MultiPlayMenuManager.Instance) {
			master_volume = MultiPlayMenuManager.Instance.mProgress.data.iVolume*0.01f;
		}
		sounder.loop	= true;
		// Music runs at half of master: iVolume 60 gives 0.3.
		sounder.volume	= 0.5f * master_volume;
		sounder.Play();
		if (MultiPlayMenuManager.Instance) {
			MultiPlayMenuManager.Instance.UnlockAchievement();
		}
	}

	/// <summary>
	/// Applies the saved sound setting. When it is enabled, each source gets back its original mute
	/// and the music is unmuted; otherwise everything is muted. It does nothing without a menu
	/// manager.
	/// </summary>
	void PlaySound() {
		if ( ! MultiPlayMenuManager.Instance) {
			return;
		}
		if (MultiPlayMenuManager.Instance.mProgress.data.bEnableSound) {
			for (int i=0; i<audios.Length; ++i) {
				audios[i].mute = default_mute[i];
			}
			sounder.mute = false;
		} else {
			stopSound();
		}
	}

	void stopSound() {
		for (int i=0; i<audios.Length; ++i) {
			audios[i].mute = true;
		}
		sounder.mute = true;
	}

	/// <summary>
	/// HP panel display over two seconds. Alpha rises with elapsed time, capped at 1. Between 1.5 s
	/// and 2 s the label switches to the new count, so the change shows once the panel is visible.
	/// After 2 s the else branch fades it out at one alpha unit per second and then deactivates it.
	/// </summary>
	void processHpUI() {
		if (isShowHp) {
			if ( ! HPUI.activeSelf) {
				HPUI.SetActive(true);
			}
			fShowHpTime	+= Time.deltaTime;
			HpIcon.alpha	= HpCount.alpha	= (fShowHpTime>1.0f)?(1.0f):(fShowHpTime);

			if (fShowHpTime > 2.0f) {
				isShowHp		= false;
				fShowHpTime		= 0.0f;
			} else if (fShowHpTime > 1.5f) {
				// With one death this gives 2 and shows "x2"; negatives are clamped because strHp
				// has no entry below 0.
				int iHpCount	= MAX_LIFE - player.iDeathCount;
				if (iHpCount < 0) {
					iHpCount	= 0;
				}
				HpCount.text	= strHp[iHpCount];
			}
		} else {
			// With no lives left the panel is not faded out, so the retry screen appears over it.
			if (player.iDeathCount >= MAX_LIFE) {
				return;
			}
			if ( ! HPUI.activeSelf) {
				return;
			}
			if (HpIcon.alpha > 0.0f) {
				HpIcon.alpha -= Time.deltaTime;
				if (HpIcon.alpha < 0.0f) {
					HpIcon.alpha	= 0.0f;
				}
			}
			HpCount.alpha	= HpIcon.alpha;
			if (HpIcon.alpha < 0.01f) {
				isShowHp	= false;
				HPUI.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fades the retry panel in or out at double speed, fully over 0.5 s. The action and jump
	/// buttons get the inverse alpha, so they vanish while the panel shows and return as it hides.
	/// </summary>
	void processRetryUI() {
		if (isShowRetry) {
			if ( ! RetryUI.activeSelf) {
				RetryUI.SetActive(true);
			}
			fShowRetryTime	+= Time.deltaTime*2.0f;

			// The chained assignment also clamps the stored timer to 1, so a fade-out always
			// starts from full rather than from an overshoot.
			restartSprite.alpha	= fShowRetryTime = (fShowRetryTime>1.0f)?(1.0f):(fShowRetryTime);
			Color	rcolor	= RetryUIfilter.color;
			restartLabel.alpha	= rcolor.a = restartSprite.alpha;
			continueSprite.alpha	= restartSprite.alpha;
			continueLabel.alpha	= restartSprite.alpha;
			RetryUIfilter.color	= rcolor;
			ActionButton.GetComponent<UISprite>().alpha	= 1.0f-restartSprite.alpha;
			JumpButton.GetComponent<UISprite>().alpha	= 1.0f-restartSprite.alpha;
		} else {
			if ( ! RetryUI.activeSelf) {
				return;
			}
			fShowRetryTime	-= Time.deltaTime*2.0f;
				
			restartSprite.alpha	= fShowRetryTime = (fShowRetryTime<0.0f)?(0.0f):(fShowRetryTime);
			if (fShowRetryTime < 0.01f) {
				restartSprite.alpha	= 0.0f;
			}
			Color	rcolor	= RetryUIfilter.color;
			restartLabel.alpha	= rcolor.a = restartSprite.alpha;
			continueSprite.alpha	= restartSprite.alpha;
			continueLabel.alpha	= restartSprite.alpha;
			RetryUIfilter.color	= rcolor;
			ActionButton.GetComponent<UISprite>().alpha	= 1.0f-restartSprite.alpha;
			JumpButton.GetComponent<UISprite>().alpha	= 1.0f-restartSprite.alpha;
			if (fShowRetryTime < 0.01f) {
				RetryUI.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only fades the pause panel out, because OnPuase shows it instantly. While timeScale is 0
	/// deltaTime is 0, so the fade only advances after onClickPlayButton restores time.
	/// </summary>
	void processPauseUI() {
		if ( ! isShowPause) {
			if ( ! PauseUI.activeSelf) {
				return;
			}
			fShowPauseTime	-= Time.deltaTime*2.0f;
				
			playSprite.alpha	= fShowPauseTime = (fShowPauseTime<0.0f)?(0.0f):(fShowPauseTime);
			if (fShowPauseTime < 0.01f) {
				playSprite.alpha	= 0.0f;
			}
			Color	pcolor	= PauseUIfilter.color;
			playLabel.alpha	= pcolor.a = playSprite.alpha;
			exitSprite.alpha	= playSprite.alpha;
			exitLabel.alpha	= playSprite.alpha;
			PauseUIfilter.color	= pcolor;
			ActionButton.GetComponent<UISprite>().alpha	= 1.0f-playSprite.alpha;
			JumpButton.GetComponent<UISprite>().alpha	= 1.0f-playSprite.alpha;
			if (fShowPauseTime < 0.01f) {
				PauseUI.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Drives the full-screen cover sprite. At stage start it fades out at 0.5 alpha per second
	/// (two seconds) and is deactivated. After gameClear it fades in at 1 per second and, once
	/// opaque with isGameClear set, starts the move to the next stage.
	/// </summary>
	void processSceneChange() {
		if (SceneChangeBackGround) {
			if (SceneStart) {
				if (SceneChangeBackGround.activeSelf) {
					SpriteRenderer	sprite	= SceneChangeBackGround.GetComponent<SpriteRenderer>();
					Color color	= sprite.color;
					color.a -= Time.deltaTime*0.5f;
					sprite.color	= color;

					if (color.a < 0.0f) {
						color		= sprite.color;
						color.a		= 0.0f;
						sprite.color= color;
						SceneChangeBackGround.SetActive(false);
					}

					return;
				}
			} else {
				SpriteRenderer	sprite	= SceneChangeBackGround.GetComponent<SpriteRenderer>();
				Color color	= sprite.color;
				color.a += Time.deltaTime;
				sprite.color	= color;
					
				if (sprite.color.a > 1.0f) {
					color		= sprite.color;
					color.a		= 1.0f;
					sprite.color= color;

					if (isGameClear) {
						// Callbacks are registered before ShowAD so the manager can mute and
						// unmute this scene and continue when the ad finishes. If no ad is shown
						// the stage advances directly.
						MultiPlayMenuManager.Instance.playSound = new System.Action(PlaySound);
						MultiPlayMenuManager.Instance.stopSound = new System.Action(stopSound);
						MultiPlayMenuManager.Instance.AdComplateAction = new System.Action(requestNextStage);
						if ( ! MultiPlayMenuManager.Instance.ShowAD(false)) {
							requestNextStage();
						}
						// Cleared so that the frames which follow, while the cover stays opaque,
						// do not request the ad again.
						isGameClear	= false;
					}
				}
				return;
			}
		}
	}

	/// <summary>
	/// Records the current build index as the cleared-stage count, only raising it and never
	/// lowering it, and saves. From build index 3 it stores 3 (if the saved value is not higher)
	/// and loads index 4. Chapter-final scenes can divert to a story scene first.
	/// </summary>
	void requestNextStage() {
		Scene CurrentScene	= UnityEngine.SceneManagement.SceneManager.GetActiveScene();
		int buildIndex	= CurrentScene.buildIndex + 1;
		if (buildIndex < 1) {
			buildIndex	= 1;
		}

		int iClearStageCount	= buildIndex-1;
		if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount <= iClearStageCount) {
			MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount	= iClearStageCount;
		}
		MultiPlayMenuManager.Instance.SaveProgress();

		CSaveGame.SaveData	data	= MultiPlayMenuManager.Instance.mProgress.data;
		// On chapter-ending stages, any unset story chapter number gets a random 0, 1 or 2
		// (Range's int upper bound is exclusive). The story scene loads only while the next
		// chapter's number is still -1; otherwise play falls through to the next build index,
		// which is also the path for "3-6".
		if (CurrentScene.name == "1-6") {
			if (data.iStoryChapter1Number == -1) {
				data.iStoryChapter1Number	= UnityEngine.Random.Range(0, 3);
			}
			if (data.iStoryChapter1Number != -1 &&
				data.iStoryChapter2Number == -1) {
				SceneManager.LoadScene("movie_2-1");
				return;
			}
		} else if (CurrentScene.name == "2-6") {
			if (data.iStoryChapter1Number == -1) {
				data.iStoryChapter1Number	= UnityEngine.Random.Range(0, 3);
			}
			if (data.iStoryChapter2Number == -1) {
				data.iStoryChapter2Number	= UnityEngine.Random.Range(0, 3);
			}
			if (data.iStoryChapter1Number != -1 &&
				data.iStoryChapter2Number != -1 &&
				data.iStoryChapter3Number == -1) {
				SceneManager.LoadScene("movie_3-1 Choise");
				return;
			}
		} else if (CurrentScene.name == "3-6") {
		} else if (CurrentScene.name == "4-6") {
			if (data.iStoryChapter1Number == -1) {
				data.iStoryChapter1Number	= UnityEngine.Random.Range(0, 3);
			}
			if (data.iStoryChapter2Number == -1) {
				data.iStoryChapter2Number	= UnityEngine.Random.Range(0, 3);
			}
			if (data.iStoryChapter3Number == -1) {
				data.iStoryChapter3Number	= UnityEngine.Random.Range(0, 3);
			}
			if (data.iStoryChapter1Number != -1 &&
				data.iStoryChapter2Number != -1 &&
				data.iStoryChapter3Number != -1 &&
				data.iStoryChapter4Number == -1) {
				SceneManager.LoadScene("movie_ending Choise");
				return;
			}
		}

		SceneManager.LoadScene(buildIndex);
	}


	/// <summary>
	/// Order per frame: Escape exits to the menu, a pending HP request restarts the HP fade, all
	/// fades step, death is handled, then touches are read. Running out of lives returns before
	/// processTouch, so steering stops being updated.
	/// </summary>
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape)) {
			// 0.8 is the speed this scene resumes at elsewhere too, and timeScale carries over
			// into the loaded scene.
			Time.timeScale	= 0.8f;
			SceneManager.LoadScene("Main");
			return;
		}

		// The flag is consumed here, and the fade timer and alphas are reset so the panel fades in
		// from nothing.
		if (player.isRequestHpUI) {
			fShowHpTime		= 0.0f;
			HpIcon.alpha	= 0.0f;
			HpCount.alpha	= 0.0f;
			isShowHp		= true;
			player.isRequestHpUI	= false;
		}

		processSceneChange();

		processHpUI();
		processRetryUI();
		processPauseUI();

		if (player.processDieAnimation()) {
			if (player.iDeathCount >= MAX_LIFE) {
				if ( ! isShowRetry) {
					isShowRetry	= true;
				}
				return;
			} else {
				iMoveTouchId	= -1;
				player.init();
				cam.GetComponent<SmoothFollow>().init();
				int i		= 0;
				int j		= 0;
				// Checkpoints are matched by object name; e.g. CheckPoint 2 looks for
				// "checkPoint_2". If none matches, InitObjects keeps its previous array.
				string checkPointName	= "checkPoint_" + player.CheckPoint.ToString();
				for (i=0; i<checkPoints.Length; ++i)
				{
					if (checkPoints[i].gameObject.name == checkPointName) {
						InitObjects	= checkPoints[i].InitObjects;
						break;
					}
				}
				// Each listed object and all of its descendants, inactive ones included, are reset
				// to their initial state.
				for (i=0; i<InitObjects.Length; ++i)
				{
					ObjectTypeCheckInit(InitObjects[i]);
			
					Transform[] children	= InitObjects[i].transform.GetComponentsInChildren<Transform>(true);
					for (j=0; j<children.Length; ++j) {
						ObjectTypeCheckInit(children[j].gameObject);
					}
				}
			}
		}

		processTouch();
	}



	/// <summary>
	/// Calls init on each of the recognised components the object carries; one object may hold
	/// several. A null object is ignored.
	/// </summary>
	void ObjectTypeCheckInit(GameObject obj)
	{
		if ( ! obj) {
			return;
		}

		CMoveObject			mover	= obj.GetComponent<CMoveObject>();
		CObject				cobject	= obj.GetComponent<CObject>();
		CBattery			batt	= obj.GetComponent<CBattery>();
		CSwingDoor			swing	= obj.GetComponent<CSwingDoor>();
		CWater				water	= obj.GetComponent<CWater>();
		CElevator			lift	= obj.GetComponent<CElevator>();
		CBlinkObject		blink	= obj.GetComponent<CBlinkObject>();
		CGearStick			stick	= obj.GetComponent<CGearStick>();
		CTriggerArea		area	= obj.GetComponent<CTriggerArea>();
		CForceArea			f_area	= obj.GetComponent<CForceArea>();
		CShip				ship	= obj.GetComponent<CShip>();
		CLight				light	= obj.GetComponent<CLight>();
		CKey				key		= obj.GetComponent<CKey>();
		CTriggerButton		button	= obj.GetComponent<CTriggerButton>();
		CDoor				door	= obj.GetComponent<CDoor>();
		CButtonBox			box		= obj.GetComponent<CButtonBox>();

		if (mover) {
			mover.init();
		}
		if (cobject) {
			cobject.init();
		}
		if (batt) {
			batt.init();
		}
		if (swing) {
			swing.init();
		}
		if (water) {
			water.init();
		}
		if (lift) {
			lift.init();
		}
		if (blink) {
			blink.init();
		}
		if (stick) {
			stick.init();
		}
		if (area) {
			area.init();
		}
		if (f_area) {
			f_area.init();
		}
		if (ship) {
			ship.init();
		}
		if (light) {
			light.init();
		}
		if (key) {
			key.init();
			// Resetting a key also takes it away from the player, so it must be picked up again
			// after respawn.
			player.hasKey	= false;
		}
		if (button) {
			button.init();
		}
		if (door) {
			door.init();
		}
		if (box) {
			box.init();
		}
	}


	/// <summary>
	/// Turns touches into steering. A viewport x of 0.25 on a 1280-wide screen maps to -320, so
	/// negative means the left half. After the loop the player is told to move or stop every frame,
	/// depending on whether a steering finger remains.
	/// </summary>
	void processTouch()
	{
		// tap
		int i;
		float touchX;
		for (i=0; i<Input.touchCount; ++i) {
			Vector3	pos		= cam.ScreenToViewportPoint(Input.GetTouch(i).position);
			touchX		= (pos.x - 0.5f)*Etc.fScreenWidth;
			TouchPhase	phase	= Input.GetTouch(i).phase;
			int iTouchId	= Input.GetTouch(i).fingerId;
			if (phase == TouchPhase.Began) {
				if (touchX < 0.0f) {
					iMoveTouchId		= iTouchId;
					float fBoundary		= -Etc.fScreenWidth*0.5f;
					// The initial direction depends on how far left the touch lands. With width
					// 1280 the boundary is -448, so a touch at -500 steers left and one at -320
					// steers right.
					moveTouchRight		= (touchX < fBoundary*0.7f)?(false):(true);
					moveStartTouchX		= touchX;
				}
			} else if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary) {
				if (iTouchId == iMoveTouchId) {
					if (touchX > 0.0f) {
						iMoveTouchId		= -1;
					}
					// Sliding more than 30 units re-bases the start point and turns toward the
					// slide. This still runs on the frame a finger crosses to the right half, even
					// though steering is then dropped.
					if (Mathf.Abs(touchX - moveStartTouchX) > 30.0f) {
						moveTouchRight	= (touchX < moveStartTouchX)?(false):(true);
						moveStartTouchX	= touchX;
					}
				}
			} else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) {
				if (iTouchId == iMoveTouchId) {
					iMoveTouchId	= -1;
				}
			}
		}


		if (iMoveTouchId != -1) {
			player.setMove(moveTouchRight);
		} else {
			player.setMoveCancel();
		}
	}


	/// <summary>
	/// Restarts the stage from the first checkpoint. Every checkpoint and every object it lists
	/// (with descendants) is re-initialised, the player is placed at "checkPoint_0" (or at index 0
	/// if no name matches), and the death count and HP panel are reset. The retry panel fades out
	/// once isShowRetry is false.
	/// </summary>
	public void onClickRestart()
	{
		string	checkPointName	= "checkPoint_0";
		int fstIdx				= 0;
		for (int j=0; j<checkPoints.Length; ++j) {
			CCheckPoint		cp	= checkPoints[j];

			if (cp.gameObject.name == checkPointName) {
				fstIdx			= j;
			}

			cp.init();

			for (int i=0; i<cp.InitObjects.Length; ++i) {
				GameObject	obj	= cp.InitObjects[i];
				ObjectTypeCheckInit(obj);
			
				Transform[] children	= obj.transform.GetComponentsInChildren<Transform>(true);
				for (int k=0; k<children.Length; ++k) {
					ObjectTypeCheckInit(children[k].gameObject);
				}
			}
		}

		checkPoints[fstIdx].useEvent = true;
		player.setPlayerInitPosition(checkPoints[fstIdx].transform.position);
		isShowRetry			= false;
		player.CheckPoint		= 0;
		player.iDeathCount	= 0;
		fShowHpTime		= 0.0f;
		HpIcon.alpha	= 0.0f;
		HpCount.alpha	= 0.0f;
		HPUI.SetActive(false);
	}

	/// <summary>
	/// Continue is offered through a rewarded ad. If ShowAD returns false, play continues at once
	/// through AD_Complate.
	/// </summary>
	public void onClickContinue()
	{
		if (isAlreadyContinueClick) {
			return;
		}
		isAlreadyContinueClick = true;
		MultiPlayMenuManager.Instance.playSound = new System.Action(PlaySound);
		MultiPlayMenuManager.Instance.stopSound = new System.Action(stopSound);
		MultiPlayMenuManager.Instance.AdComplateAction = new System.Action(AD_Complate);
		if ( ! MultiPlayMenuManager.Instance.ShowAD(true)) {
			AD_Complate();
		}
	}

	/// <summary>
	/// Only starts the cover fade-in; processSceneChange handles the ad and the scene load once the
	/// cover is opaque.
	/// </summary>
	public void gameClear()
	{
		isGameClear	= true;
		SceneStart	= false;
		SceneChangeBackGround.SetActive(true);
	}

	void AD_Complate()
	{
		// The flag is cleared before the manager check, so Continue can be tapped again even when
		// no manager exists.
		isAlreadyContinueClick = false;
		MultiPlayMenuManager mgr = MultiPlayMenuManager.Instance;
		if ( ! mgr) {
			return;
		}
		mgr.onRewardVideoClosed = false;
		mgr.RewardBasedVideoRewarded = false;

		// Clearing deaths and isShowRetry lets the retry panel fade out and turns the HP panel
		// back to hidden.
		player.iDeathCount	= 0;
		isShowRetry		= false;
		fShowHpTime		= 0.0f;
		HpIcon.alpha	= 0.0f;
		HpCount.alpha	= 0.0f;
		HPUI.SetActive(false);
	}


	/// <summary>
	/// Runs the same way for pausing and resuming: it shows the pause panel and saves, unless the
	/// scene cover or the retry panel is up.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if (SceneChangeBackGround && !SceneChangeBackGround.activeSelf &&
			! RetryUI.activeSelf) {
			OnPuase();
			if (MultiPlayMenuManager.Instance) {
				MultiPlayMenuManager.Instance.SaveProgress();
			}
		}
	}

	/// <summary>
	/// Freezes play by setting timeScale to 0 and shows the pause panel at full alpha with the
	/// controls hidden. fShowPauseTime starts at 1 so the later fade-out runs from full. Repeat
	/// calls while paused, fading or on the retry screen do nothing.
	/// </summary>
	public void OnPuase()
	{
		if (SceneChangeBackGround.activeSelf ||
			RetryUI.activeSelf) {
			return;
		}
		if (PauseUI.activeSelf) {
			return;
		}

		isShowPause				= true;
		PauseUI.SetActive(true);
		fShowPauseTime	= 1.0f;
		ActionButton.GetComponent<UISprite>().alpha	= 0.0f;
		JumpButton.GetComponent<UISprite>().alpha	= 0.0f;
		playSprite.alpha	= 1.0f;
		Color	pcolor	= PauseUIfilter.color;
		playLabel.alpha	= pcolor.a	= playSprite.alpha;
		exitSprite.alpha	= playSprite.alpha;
		exitLabel.alpha	= playSprite.alpha;
		PauseUIfilter.color	= pcolor;
		Time.timeScale	= 0.0f;
		player.isGamePause	= true;
		stopSound();
	}
	public void onClickPlayButton()
	{
		// Clearing isShowPause lets processPauseUI fade the panel out now that timeScale is
		// non-zero again.
		isShowPause			= false;
		Time.timeScale		= 0.8f;
		player.isGamePause	= false;
		PlaySound();
	}

	public void onClickExitButton()
	{
		// timeScale is global and persists across scene loads, so it is restored before returning
		// to the menu.
		Time.timeScale	= 0.8f;
		SceneManager.LoadScene("Main");
	}
}
