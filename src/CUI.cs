/*
 * Runs a menu scene with four NGUI panels (main, stage select, settings, exit confirmation) that
 * cross-fade into each other. Every Update frame, each panel's process method checks iScene: the
 * selected panel fades in through changeSceneAlpha, and every other panel fades out and is parked
 * at (-10000,-10000) once its summed alpha reaches zero. ChangeScene is the one place that changes
 * iScene and moves a panel back to the origin before it fades in. A stage button checks unlock
 * progress and a three-second cooldown, stores a scene name, registers AD_Complate as the
 * MultiPlayMenuManager's AdComplateAction and calls ShowAD. AD_Complate switches to the load
 * state, where the stage-select panel fades out and SceneManager.LoadScene runs once. Volume is
 * kept as 0..100 in the manager's progress data and is mirrored in the slider (0..1) and in the
 * AudioSource (scaled by 0.4).
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using System;

using UnityEngine.SceneManagement;

public class CUI : MonoBehaviour
    {
        /// <summary>
        /// These are the values of iScene. Main, stage select, setting and exit each have a panel
        /// root found in Awake. DEF_SCENE_LOAD_GAME has no panel of its own; it only marks the
        /// fade-then-load state that processLoadGame handles.
        /// </summary>
        private const int DEF_SCENE_MAIN = 0;
        private const int DEF_SCENE_STAGE_SELECT = 1;
        private const int DEF_SCENE_SETTING = 2;
        private const int DEF_SCENE_LOAD_GAME = 3;
        private const int DEF_SCENE_EXIT = 4;

        /// <summary>
        /// Panel roots looked up by name in Awake. ChangeScene moves the selected one to the
        /// origin, and the process methods move faded-out ones to (-10000,-10000).
        /// </summary>
        private GameObject		_Main;
        private GameObject		_StageSelect;
        private GameObject		_Setting;
        private GameObject      _Exit;

        /// <summary>
        /// Every sprite and label under each panel, inactive ones included, is collected once in
        /// Awake so changeSceneAlpha can fade a whole panel by walking these arrays.
        /// </summary>
        private UISprite[]		_MainUISprites;
        private UILabel[]		_MainUILabels;

        private UISprite[]		_StageSelectUISprites;
        private UILabel[]		_StageSelectUILabels;
        /// <summary>
        /// Its centeredObject is read every frame in processStageSelect to pick the lit page dot
        /// and the chapter title. updateCenter uses it to recentre on the first stage.
        /// </summary>
        private UICenterOnChild	uiCenterOnChild;
        private GameObject		StageMenu;
        /// <summary>
        /// Stages, StageLabels and StageLocks have 24 slots: four chapters of six stages, at index
        /// (chapter-1)*6 + (stage-1). For example, Stage_3-2 lands at 12+1 = 13. That index is also
        /// the iClearStageCount a stage needs before its lock is hidden and its handler accepts a
        /// press.
        /// </summary>
        private UISprite[]		Stages;
        private UILabel[]		StageLabels;
        private UISprite[]		StageLocks;
        private UISprite[]		_SettingUISprites;
        private UILabel[]		_SettingUILabels;

        /// <summary>
        /// There are six page dots, one per stage number within a chapter. processStageSelect
        /// lights only the dot at iStagePage.
        /// </summary>
        private UISprite[]		_StagePageMark;

        private UISprite[]		_ExitUISprites;
        private UILabel[]		_ExitUILabels;

        /// <summary>
        /// Written by the pressStage handlers and read only by processLoadGame after the
        /// stage-select panel has faded out.
        /// </summary>
        private string			strLoadGameStageName = "";

        private UILabel			_SettingVolumePercentFont;
        private UISlider		_SettingVolumeSlider;

        private UILabel			_MainTabToStart;

        private GameObject GoogleButton;
        private UILabel SignLabel;
        private GameObject AchievementButton;

        private SpriteRenderer character;
        private SpriteRenderer Title;

        /// <summary>
        /// Set to the last object named "Title" found under the stage-select panel. Its sprite is
        /// switched between chapter01 and chapter04 by the centred stage's chapter digit.
        /// </summary>
        private UISprite chapterTitle;

        private AudioSource sounder;

        /// <summary>
        /// The state that Update's process methods and the Escape key act on. It starts at the main
        /// panel.
        /// </summary>
        private int iScene = DEF_SCENE_MAIN;
        /// <summary>
        /// The page of the centred stage within its chapter, kept in 0..5 so it always matches one
        /// of the six page dots.
        /// </summary>
        private int iStagePage = 0;

        /// <summary>
        /// The slider's 0..1 value. processSetting converts it to the 0..100 iVolume each frame.
        /// </summary>
        private float fAudioVolume;

        /// <summary>
        /// Holds "0%" to "100%", indexed by the 0..100 volume, so processSetting can show a stored
        /// string every frame.
        /// </summary>
        private string[] percent_str;

        /// <summary>
        /// Guards against calling LoadScene more than once while the load state runs over several
        /// frames. ChangeScene clears it whenever the load state is entered.
        /// </summary>
        private bool isStartLoadGame = false;
        /// <summary>
        /// The Time.time of the last accepted stage press, used for the three-second cooldown
        /// shared by all stage handlers.
        /// </summary>
        private float fLastStageButtonClickTime = 0.0f;

        public void Awake()
        {
            // Time.deltaTime and Time.time are scaled by this factor. A full fade (one alpha unit
            // per second of game time) therefore takes 1.25 s of real time, and the three-second
            // stage cooldown lasts about 3.75 s of real time.
            Time.timeScale = 0.8f;

            // GameObject.Find returns only active objects, so all four panel roots must be active
            // when the scene loads, or the lookups below will fail.
            _Main = GameObject.Find("Main");
            _StageSelect = GameObject.Find("StageSelect");
            _Setting = GameObject.Find("Setting");
            _Exit = GameObject.Find("Exit");

            // Passing true includes inactive children, so widgets that are switched off later
            // still fade along with their panel.
            _MainUISprites = _Main.transform.GetComponentsInChildren<UISprite>(true);
            _MainUILabels = _Main.transform.GetComponentsInChildren<UILabel>(true);

            _StageSelectUISprites = _StageSelect.transform.GetComponentsInChildren<UISprite>(true);
            _StageSelectUILabels = _StageSelect.transform.GetComponentsInChildren<UILabel>(true);

            _SettingUISprites = _Setting.transform.GetComponentsInChildren<UISprite>(true);
            _SettingUILabels = _Setting.transform.GetComponentsInChildren<UILabel>(true);

            _ExitUISprites = _Exit.transform.GetComponentsInChildren<UISprite>(true);
            _ExitUILabels = _Exit.transform.GetComponentsInChildren<UILabel>(true);

            // These children are looked up by exact name. Renaming an object in the scene breaks
            // the matching lookup.
            _MainTabToStart = Etc.getChildGameObject(_Main, "TabToStart").GetComponent<UILabel>();

            character = Etc.getChildGameObject(_Main, "character").GetComponent<SpriteRenderer>();
            Title = Etc.getChildGameObject(_Main, "Title").GetComponent<SpriteRenderer>();

            _SettingVolumePercentFont = Etc.getChildGameObject(_Setting, "VolumeVal").GetComponent<UILabel>();
            _SettingVolumeSlider = Etc.getChildGameObject(_Setting, "VolumeContorl").GetComponent<UISlider>();

            // There is one dot per stage slot within a chapter, found by the names "PageNumber
            // (0)" to "PageNumber (5)".
            _StagePageMark = new UISprite[6];
            _StagePageMark[0] = Etc.getChildGameObject(_StageSelect, "PageNumber (0)").GetComponent<UISprite>();
            _StagePageMark[1] = Etc.getChildGameObject(_StageSelect, "PageNumber (1)").GetComponent<UISprite>();
            _StagePageMark[2] = Etc.getChildGameObject(_StageSelect, "PageNumber (2)").GetComponent<UISprite>();
            _StagePageMark[3] = Etc.getChildGameObject(_StageSelect, "PageNumber (3)").GetComponent<UISprite>();
            _StagePageMark[4] = Etc.getChildGameObject(_StageSelect, "PageNumber (4)").GetComponent<UISprite>();
            _StagePageMark[5] = Etc.getChildGameObject(_StageSelect, "PageNumber (5)").GetComponent<UISprite>();

            // The centring component sits on the wrap-content child. StageMenu holds the
            // UIScrollView and UIPanel that updateCenter moves.
            uiCenterOnChild = Etc.getChildGameObject(_StageSelect, "UIWrap Content").GetComponent<UICenterOnChild>();
            StageMenu = Etc.getChildGameObject(_StageSelect, "StageMenu");
            sounder = GetComponent<AudioSource>();

            // FindObjectsOfType returns only active objects. Every button found here has its
            // tweenTarget cleared; buttons under inactive parents keep theirs.
            UIButton[] buttons = FindObjectsOfType(typeof(UIButton)) as UIButton[];
            foreach (UIButton button in buttons)
            {
                button.tweenTarget = null;
            }

            // All 24 slots must be filled by the search below. changeSceneAlpha and updateCenter
            // use every entry without checking for null.
            Stages = new UISprite[24];
            StageLabels = new UILabel[24];
            StageLocks = new UISprite[24];

            // The search walks every transform under stage select, inactive ones included, and
            // matches names against Stage_<chapter>-<n> for n = 1..6.
            var Transforms = _StageSelect.transform.GetComponentsInChildren<Transform>(true);

            for (int i = 0; i < Transforms.Length; i++)
            {
                // If several objects are named "Title", the last one visited wins.
                if (Transforms[i].gameObject.name == "Title")
                {
                    chapterTitle = Transforms[i].gameObject.GetComponent<UISprite>();
                }

                // j is the stage number minus one. Each chapter adds a multiple of six, so
                // Stage_4-6 goes to 5+18 = 23. Each stage's "Label" and "lock" children are stored
                // in the same slot.
                for (int j = 0; j < 6; j++)
                {
                    if (Transforms[i].gameObject.name == "Stage_1-" + (j + 1))
                    {
                        Stages[j] = Transforms[i].GetComponent<UISprite>();
                        StageLabels[j] = Etc.getChildGameObject(Stages[j].gameObject, "Label").GetComponent<UILabel>();
                        StageLocks[j] = Etc.getChildGameObject(Stages[j].gameObject, "lock").GetComponent<UISprite>();
                    }
                    else if (Transforms[i].gameObject.name == "Stage_2-" + (j + 1))
                    {
                        Stages[j + 6] = Transforms[i].GetComponent<UISprite>();
                        StageLabels[j + 6] = Etc.getChildGameObject(Stages[j + 6].gameObject, "Label").GetComponent<UILabel>();
                        StageLocks[j + 6] = Etc.getChildGameObject(Stages[j + 6].gameObject, "lock").GetComponent<UISprite>();
                    }
                    else if (Transforms[i].gameObject.name == "Stage_3-" + (j + 1))
                    {
                        Stages[j + 12] = Transforms[i].GetComponent<UISprite>();
                        StageLabels[j + 12] = Etc.getChildGameObject(Stages[j + 12].gameObject, "Label").GetComponent<UILabel>();
                        StageLocks[j + 12] = Etc.getChildGameObject(Stages[j + 12].gameObject, "lock").GetComponent<UISprite>();
                    }
                    else if (Transforms[i].gameObject.name == "Stage_4-" + (j + 1))
                    {
                        Stages[j + 18] = Transforms[i].GetComponent<UISprite>();
                        StageLabels[j + 18] = Etc.getChildGameObject(Stages[j + 18].gameObject, "Label").GetComponent<UILabel>();
                        StageLocks[j + 18] = Etc.getChildGameObject(Stages[j + 18].gameObject, "lock").GetComponent<UISprite>();
                    }
                }
            }

            // Only the main panel keeps its designed alpha at start. The other three begin fully
            // transparent, so the first fade-in after ChangeScene starts from zero.
            for (int i = 0; i < _StageSelectUISprites.Length; i++)
                _StageSelectUISprites[i].alpha = 0;
            for (int i = 0; i < _StageSelectUILabels.Length; i++)
                _StageSelectUILabels[i].alpha = 0;

            for (int i = 0; i < _SettingUISprites.Length; i++)
                _SettingUISprites[i].alpha = 0;
            for (int i = 0; i < _SettingUILabels.Length; i++)
                _SettingUILabels[i].alpha = 0;
            
            for (int i = 0; i < _ExitUISprites.Length; i++)
                _ExitUISprites[i].alpha = 0;
            for (int i = 0; i < _ExitUILabels.Length; i++)
                _ExitUILabels[i].alpha = 0;

            // Indices 0..100 give 101 entries, matching the range processSetting clamps the volume
            // to.
            percent_str = new string[101];
            for (int i = 0; i < percent_str.Length; i++)
                percent_str[i] = i + "%";

            // Runs before Etc.fScreenWidth and Etc.fScreenHeight are read below.
            Etc.CalculateSize();

            GameObject mainBackButton = Etc.getChildGameObject(_Main, "Main_backbutton");
            GameObject stageBackButton = Etc.getChildGameObject(_StageSelect, "Stage_backbutton");
            GameObject settingBackButton = Etc.getChildGameObject(_Setting, "Setting_backbutton");
            GameObject settingButton = Etc.getChildGameObject(_Main, "SettingButton");

            // Half the screen size is used as the distance from the centre to the edges. With a
            // width of 1280 and a height of 720, the back buttons go to (-600, 310) near the
            // top-left, and the settings button goes to (600, 310) near the top-right.
            float width = Etc.fScreenWidth * 0.5f;
            float height = Etc.fScreenHeight * 0.5f;
            mainBackButton.transform.localPosition = new Vector3(-width + 40, height - 50);
            settingButton.transform.localPosition = new Vector3(width - 40, height - 50);

            stageBackButton.transform.localPosition = new Vector3(-width + 40, height - 50);
            settingBackButton.transform.localPosition = new Vector3(-width + 40, height - 50);

            // All four corner buttons get a 100 by 100 hit box, whatever the size of their
            // graphics.
            mainBackButton.GetComponent<BoxCollider>().size = new Vector3(100, 100);
            settingButton.GetComponent<BoxCollider>().size = new Vector3(100, 100);
            stageBackButton.GetComponent<BoxCollider>().size = new Vector3(100, 100);
            settingBackButton.GetComponent<BoxCollider>().size = new Vector3(100, 100);

            // processSetting switches SignLabel's text and the Google button's sprite every frame
            // according to the authentication state.
            GoogleButton = Etc.getChildGameObject(_Setting, "GoogleButton");
            AchievementButton = Etc.getChildGameObject(_Setting, "AchievementButton");

            SignLabel = Etc.getChildGameObject(GoogleButton, "Label").GetComponent<UILabel>();
        }

        private void Start()
        {
            // Setting this to -10 lets the first stage press pass the "more than 3 seconds" test
            // even right after launch. For example, 0.5 - (-10) = 10.5.
            fLastStageButtonClickTime = -10.0f;

            // Applies the saved volume and mute state to the AudioSource before the slider is set.
            playSound();

            // The stored 0..100 volume becomes the slider's 0..1 value, so 54 becomes 0.54. If the
            // slider reports this change through VolumeChange, that handler returns early because
            // iScene is still the main panel.
            fAudioVolume = MultiPlayMenuManager.Instance.mProgress.data.iVolume * 0.01f;
            _SettingVolumeSlider.value = fAudioVolume;

            // When every stage is cleared, the stage progress is reinitialised through StageInit
            // and saved at once, before any stage button can read it.
            if (MultiPlayMenuManager.Instance&&MultiPlayMenuManager.Instance.mProgress.data.isStageAllClear())
            {
                MultiPlayMenuManager.Instance.mProgress.data.StageInit();
                MultiPlayMenuManager.Instance.SaveProgress();
            }
            
        }



        /// <summary>
        /// Only mutes the AudioSource; the volume and bEnableSound stay as they are, so a later
        /// playSound can unmute it. It returns early when no AudioSource was found.
        /// </summary>
        private void stopSound()
        {
            if (!sounder)
                return;

            sounder.mute = true;
        }

        /// <summary>
        /// Derives bEnableSound from the stored volume and applies it. Below 1 the sound is
        /// disabled; otherwise the AudioSource volume is 0.4 times the percentage, so 50 gives 0.2.
        /// </summary>
        private void playSound()
        {
            if (!sounder)
                return;

            if (MultiPlayMenuManager.Instance.mProgress.data.iVolume < 1)
            {
                MultiPlayMenuManager.Instance.mProgress.data.bEnableSound = false;

                stopSound();
            }
            else
            {
                MultiPlayMenuManager.Instance.mProgress.data.bEnableSound = true;
                sounder.volume = 0.4f * (MultiPlayMenuManager.Instance.mProgress.data.iVolume * 0.01f);
            }

            // Runs in both branches, so the mute state always follows bEnableSound after this
            // call.
            sounder.mute = !MultiPlayMenuManager.Instance.mProgress.data.bEnableSound;
        }

        /// <summary>
        /// A single button toggles the Google sign-in state: it signs in when not authenticated and
        /// signs out when authenticated.
        /// </summary>
        public void Login_Out()
        {
            if (!MultiPlayMenuManager.Instance.Authenticated)
                MultiPlayMenuManager.Instance.SocialLogin();
            else
                MultiPlayMenuManager.Instance.SignOut();
        }

        public void ShowMoreApps()
        {
            MultiPlayMenuManager.Instance.moreApps();
        }

        /// <summary>
        /// Opens the achievements UI only when authenticated; otherwise it starts a sign-in
        /// instead.
        /// </summary>
        public void ShowAchievements()
        {
            if (MultiPlayMenuManager.Instance.Authenticated == true)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                MultiPlayMenuManager.Instance.SocialLogin();
            }
        }

        /// <summary>
        /// Set as the manager's AdComplateAction by every stage handler. It clears the manager's
        /// two reward flags and enters the load state. The load itself happens on later frames in
        /// processLoadGame, using the strLoadGameStageName set by the handler.
        /// </summary>
        private void AD_Complate()
        {
            // 광고 끝나고 수행할 작업
            MultiPlayMenuManager Mul = MultiPlayMenuManager.Instance;

            Mul.onRewardVideoClosed = false;
            Mul.RewardBasedVideoRewarded = false;

            ChangeScene(DEF_SCENE_LOAD_GAME);
        }

        /// <summary>
        /// All five process methods run every frame in this order. Each one decides its fade
        /// direction from iScene, so a state change cross-fades the old panel out and the new one
        /// in. Escape moves from the main panel to the exit prompt and from every other panel back
        /// to the main panel. The load state has no case, so Escape does nothing once a stage is
        /// loading.
        /// </summary>
        void Update()
            {
                processMain();
                processStageSelect();
                processSetting();
                
                processLoadGame();
                processExit();

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    switch(iScene)
                    {
                        case DEF_SCENE_MAIN:
                            ChangeScene(DEF_SCENE_EXIT);
                            break;

                        case DEF_SCENE_STAGE_SELECT:
                        case DEF_SCENE_SETTING:
                        case DEF_SCENE_EXIT:
                            ChangeScene(DEF_SCENE_MAIN);
                            break;
                    }
                }
            }

            /// <summary>
            /// processStageSelect also fades the stage-select panel out in the load state, because
            /// iScene is not DEF_SCENE_STAGE_SELECT. The panel therefore loses alpha twice per
            /// frame and empties in about 0.5 s of game time from full.
            /// </summary>
            void processLoadGame()
            {
                if (iScene != DEF_SCENE_LOAD_GAME)
                    return;

                // This fades the stage-select lists, because a stage is always
                // launched from that panel. LoadScene is only called after the fade reaches zero.
                // isStartLoadGame makes sure it is called once, even though this runs every frame
                // until the new scene takes over.
                if (changeSceneAlpha(DEF_SCENE_STAGE_SELECT, -Time.deltaTime))
                {
                    if (!isStartLoadGame)
                    {
                        SceneManager.LoadScene(strLoadGameStageName);
                        isStartLoadGame = true;
                    }
                }

                return;
            }

            /// <summary>
            /// This follows the same pattern as the other panel methods: when inactive, it fades
            /// out and parks the panel off-screen once the fade is complete; when selected, it
            /// fades in.
            /// </summary>
            void processExit()
            {
                if (iScene != DEF_SCENE_EXIT)
                {
                    // The panel is moved off-screen again on every frame in which it is already
                    // fully faded, so its position stays away from the visible area until
                    // ChangeScene brings it back.
                    if (changeSceneAlpha(DEF_SCENE_EXIT, -Time.deltaTime))
                        _Exit.transform.localPosition = new Vector3(-10000, -10000);

                    return;
                }

                changeSceneAlpha(DEF_SCENE_EXIT, Time.deltaTime);
            }

            /// <summary>
            /// The main panel fades in or out like the others. It also fades the character and
            /// Title sprites inside changeSceneAlpha.
            /// </summary>
            void processMain()
            {
                if (iScene != DEF_SCENE_MAIN)
                {
                    if (changeSceneAlpha(DEF_SCENE_MAIN, -Time.deltaTime))
                        _Main.transform.localPosition = new Vector3(-10000, -10000);

                    return;
                }

                changeSceneAlpha(DEF_SCENE_MAIN, Time.deltaTime);

                // This overrides the alpha that changeSceneAlpha has just given this label. The
                // label pulses from 0 to 1 and back every π/1.5 ≈ 2.09 s of game time. While the
                // main panel fades out, the pulse stops and the label fades normally.
                _MainTabToStart.alpha = Mathf.Abs(Mathf.Sin(Time.time * 1.5f));
            }

            void processStageSelect()
            {
                if (iScene!=DEF_SCENE_STAGE_SELECT)
                {
                    if (changeSceneAlpha(DEF_SCENE_STAGE_SELECT, -Time.deltaTime))
                        _StageSelect.transform.localPosition = new Vector3(-10000, -10000);

                    return;
                }

                changeSceneAlpha(DEF_SCENE_STAGE_SELECT, Time.deltaTime);

                // Reads whichever child the centring component currently reports. When nothing is
                // centred, the page and title from the previous frame are kept.
                GameObject centerObj = uiCenterOnChild.centeredObject;

                if (centerObj)
                {
                    // The name is read as Stage_<chapter>-<stage>: index 6 holds the chapter digit
                    // and index 8 holds the stage digit. For example, "Stage_2-3" gives page 3-1 =
                    // 2 and the chapter02 title.
                    iStagePage = centerObj.gameObject.name[8] - '0'-1;

                    // Clamping keeps the page at 0..5, so a centred child with an unexpected
                    // character at index 8 still lights a valid dot.
                    if (iStagePage > 5)
                        iStagePage = 5;
                    else if (iStagePage < 0)
                        iStagePage = 0;

                    // Digits 2, 3 and 4 pick their own chapter sprite. Any other value falls back
                    // to chapter01.
                    switch (centerObj.gameObject.name[6] - '0')
                    {
                        case 1:
                        default:
                            chapterTitle.spriteName = "chapter01";
                            break;
                        case 2:
                            chapterTitle.spriteName = "chapter02";
                            break;
                        case 3:
                            chapterTitle.spriteName = "chapter03";
                            break;
                        case 4:
                            chapterTitle.spriteName = "chapter04";
                            break;
                    }
                }

                // Exactly one dot is lit, the one at iStagePage; the other five show PageOff.
                for (int i = 0; i < _StagePageMark.Length; i++)
                {
                    _StagePageMark[i].spriteName = iStagePage == i ? "PageOn" : "PageOff";
                }
            }

            /// <summary>
            /// While the settings panel is selected, this runs every frame: it pushes the slider
            /// value into the stored volume, reapplies sound, refreshes the sign-in button and
            /// redraws the percentage.
            /// </summary>
            void processSetting()
            {
                if (iScene!= DEF_SCENE_SETTING)
                {
                    if (changeSceneAlpha(DEF_SCENE_SETTING, -Time.deltaTime))
                        _Setting.transform.localPosition = new Vector3(-10000, -10000);

                    return;
                }

                changeSceneAlpha(DEF_SCENE_SETTING, Time.deltaTime);

                // The slider's 0..1 value maps to a 0..100 volume, rounded to the nearest; for
                // example, 0.537 becomes 54. It is capped at 100 so percent_str can be indexed safely.
                int val = (int)(fAudioVolume * 100 + 0.5f);

                if (val > 100)
                    val = 100;

                // The rounded value is written back to the progress data every frame while the
                // settings panel is selected. playSound reads it from there.
                MultiPlayMenuManager.Instance.mProgress.data.iVolume = val;

                // At 0 the sound is muted. Otherwise playSound reapplies the 0.4-scaled volume,
                // which replaces the unscaled value VolumeChange wrote to the AudioSource on the
                // next frame.
                if (val < 1)
                {
                    val = 0;
                    stopSound();
                }
                else
                {
                    playSound();
                }

                // Google Sign Label Init
                if (MultiPlayMenuManager.Instance.Authenticated == true)
                {
                    // The label and sprite are refreshed from Authenticated every frame, so they
                    // follow sign-in changes made by Login_Out without any separate event.
                    SignLabel.text = "SIGN OUT";
                    GoogleButton.GetComponent<UISprite>().spriteName = "GoogleLogin";
                }
                else
                {
                    SignLabel.text = "SIGN IN";
                    GoogleButton.GetComponent<UISprite>().spriteName = "GoogleLogout";
                }

                // By this point val is in 0..100, so the index is always inside percent_str.
                _SettingVolumePercentFont.text = percent_str[val];
            }

            /// <summary>
            /// ChangeScene calls this on each entry to stage select, so the list reopens on
            /// Stage_1-1 whatever page was centred before.
            /// </summary>
            public void updateCenter()
            {
                Transform stage = Stages[0].transform;

                uiCenterOnChild.CenterOn(stage);

                UIScrollView scrollView = StageMenu.GetComponent<UIScrollView>();
                UIPanel panel = StageMenu.GetComponent<UIPanel>();

                // Moving the scroll view left by the stage's x and shifting the clip offset right
                // by the same amount places that stage at the centre of the clipped area at once.
                scrollView.transform.localPosition = new Vector3(-stage.localPosition.x, scrollView.transform.localPosition.y, scrollView.transform.localPosition.z);
                panel.clipOffset = stage.localPosition;
            }

            #region BUTTON
            /// <summary>
            /// Sets the new state and moves that panel back to the origin so its fade-in is
            /// visible. The process methods move the panel being left off-screen once it has faded.
            /// Values with no panel, such as DEF_SCENE_LOAD_GAME, only reset isStartLoadGame and
            /// set iScene.
            /// </summary>
            void ChangeScene(int _SceneNumber)
                {
                    // 메인메뉴
                    if (_SceneNumber.Equals(DEF_SCENE_MAIN))
                    {
                        iScene = DEF_SCENE_MAIN;
                        // Returning to the main panel reapplies the stored volume and mute state,
                        // undoing a stopSound made elsewhere, for example through the delegate
                        // handed to the manager.
                        playSound();
                        _Main.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                    // 스테이지 선택
                    else  if (_SceneNumber.Equals(DEF_SCENE_STAGE_SELECT))
                    {
                        iScene = DEF_SCENE_STAGE_SELECT;
                        // The list is recentred before the panel is brought back, so it does not
                        // start its fade-in on an old page.
                        updateCenter();
                        _StageSelect.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                    // 설정 화면
                    else if (_SceneNumber.Equals(DEF_SCENE_SETTING))
                    {
                        iScene = DEF_SCENE_SETTING;
                        _Setting.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                    else if (_SceneNumber.Equals(DEF_SCENE_EXIT))
                    {
                        iScene = DEF_SCENE_EXIT;
                        _Exit.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                    else
                    {
                        // Clearing the guard lets processLoadGame call LoadScene once for this new
                        // load request.
                        isStartLoadGame = false;
                        iScene = _SceneNumber;
                    }
                }

                /// <summary>
                /// Each of these handlers only requests a state change; the fades and off-screen
                /// moves happen in the following Update calls.
                /// </summary>
                public void Button_TabToStart()
                {
                    ChangeScene(DEF_SCENE_STAGE_SELECT);
                }

                public void Button_Setting()
                {
                    ChangeScene(DEF_SCENE_SETTING);
                }

                public void Button_BackButton()
                {
                    ChangeScene(DEF_SCENE_MAIN);
                }

                public void Button_ExitButton()
                {
                    ChangeScene(DEF_SCENE_EXIT);
                }

                public void Button_AppQuit()
                {
                    Application.Quit();
                }

                /// <summary>
                /// Ignored outside the settings panel. The direct, unscaled volume assignment lasts
                /// only until processSetting calls playSound on the next frame.
                /// </summary>
                public void VolumeChange()
                {
                    if (iScene != DEF_SCENE_SETTING)
                        return;

                    fAudioVolume = _SettingVolumeSlider.value;
                    sounder.volume = fAudioVolume;
                }
            #endregion
 
            /// <summary>
            /// Adds val to the alpha of every widget in the given panel, clamped to 0..1. It
            /// returns true when the panel has no sprites or when the summed alpha is below 0.01,
            /// which callers treat as "fully faded out". The return value is ignored when fading
            /// in.
            /// </summary>
            bool changeSceneAlpha(int _SceneNumber, float val)
            {
                UISprite[] uiSpriteList;
                UILabel[] uiLabelList;

                bool IsEnd = false;
                bool IsSkip = false;

                float sumAlpha = 0.0f;

                switch (_SceneNumber)
                {
                    case DEF_SCENE_MAIN:
                        uiSpriteList = _MainUISprites;
                        uiLabelList = _MainUILabels;

                        // Title's alpha is taken from the character's new alpha but capped at the
                        // constant, so the two sprites fade together and Title never becomes fully
                        // opaque. Neither sprite counts toward sumAlpha.
                        character.color = new Color(1, 1, 1, Mathf.Clamp(character.color.a + val, 0.0f, 1.0f));
                        Title.color = new Color(1, 1, 1, Mathf.Clamp(character.color.a + val, 0.0f, 0.77254902f));

                        break;
                    case DEF_SCENE_STAGE_SELECT:
                        uiSpriteList = _StageSelectUISprites;
                        uiLabelList = _StageSelectUILabels;
                        break;
                    case DEF_SCENE_SETTING:
                        uiSpriteList = _SettingUISprites;
                        uiLabelList = _SettingUILabels;
                        break;
                    case DEF_SCENE_EXIT:
                        uiSpriteList = _ExitUISprites;
                        uiLabelList = _ExitUILabels;
                        break;
                    case DEF_SCENE_LOAD_GAME:
                        uiSpriteList = _StageSelectUISprites;
                        uiLabelList = _StageSelectUILabels;
                        break;
                    default:
                        uiSpriteList = _StageSelectUISprites;
                        uiLabelList = _StageSelectUILabels;
                        break;
                }

                for (int i = 0; i < uiSpriteList.Length; i++)
                {

                    // For stage select, the stage buttons and their labels are skipped here
                    // because the stage loop below fades them and also toggles their locks. IsSkip
                    // is only recomputed for this panel, so for the others it stays false.
                    if (_SceneNumber == DEF_SCENE_STAGE_SELECT)
                    {
                        IsSkip = false;

                        for (int j = 0; j < Stages.Length; j++)
                        {
                            if (uiSpriteList[i] == Stages[j])
                            {
                                IsSkip = true;
                                break;
                            }
                        }
                    }

                    if (IsSkip)
                        continue;

                    uiSpriteList[i].alpha = Mathf.Clamp(uiSpriteList[i].alpha + val, 0, 1);
                    sumAlpha += uiSpriteList[i].alpha;
                }

                for (int i = 0; i < uiLabelList.Length; i++)
                {
                    if (_SceneNumber == DEF_SCENE_STAGE_SELECT)
                    {
                        IsSkip = false;

                        for (int j = 0; j < StageLabels.Length; j++)
                        {
                            if (uiLabelList[i] == StageLabels[j])
                            {
                                IsSkip = true;
                                break;
                            }
                        }
                    }

                    if (IsSkip)
                        continue;

                    uiLabelList[i].alpha = Mathf.Clamp(uiLabelList[i].alpha + val, 0, 1);
                    sumAlpha += uiLabelList[i].alpha;
                }

                // Every stage slot is faded here, locked or not. Only the lock icon differs: with
                // iClearStageCount at 7, slots 0 to 7 (1-1 to 2-2) hide their lock and slot 8
                // (2-3) onward shows it.
                if (_SceneNumber == DEF_SCENE_STAGE_SELECT)
                {
                    UISprite stage;
                    int cnt = MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount;

               
                    for (int i = 0; i < Stages.Length; i++)
                    {
                        stage = Stages[i];

                        if (i <= cnt)
                        {
                            StageLocks[i].gameObject.SetActive(false);
                            StageLabels[i].alpha = stage.alpha = Mathf.Clamp(stage.alpha + val, 0, 1);
                            stage.color = new Color(1, 1, 1, stage.alpha);
                        }
                        else
                        {
                            StageLocks[i].gameObject.SetActive(true);
                            StageLabels[i].alpha = stage.alpha = Mathf.Clamp(stage.alpha + val, 0, 1);
                            stage.color = new Color(1, 1, 1, stage.alpha);
                        }

                        // Adding the stage buttons and labels to sumAlpha means stage select only
                        // reports "faded out" once the stages themselves are invisible too.
                        sumAlpha += stage.alpha;
                        sumAlpha += StageLabels[i].alpha;
                    }
                }

                // A panel with no sprites counts as already faded, so processing moves on without
                // waiting.
                if (uiSpriteList.Length < 1)
                    IsEnd = true;

                // The panel counts as gone only when the whole panel's alpha sum drops below 0.01,
                // not each widget's alpha. For example, ten widgets at 0.005 each (sum 0.05) do
                // not end the fade.
                if (sumAlpha < 0.01f)
                    IsEnd = true;

                return IsEnd;
            }

            /// <summary>
            /// The first stage has no clear-count check, so it can be pressed on any progress.
            /// </summary>
            public void pressStage1_1()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                // Cooldown shared by all stage handlers: with a last accepted press at 10.0, a
                // press at 12.0 is ignored and one at 13.1 is accepted. The time is stamped before
                // the ad is shown, so repeated taps during the ad are dropped.
                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    // Gives the manager this menu's sound controls and completion callback.
                    // AD_Complate is what moves the menu into the load state.
                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    // Assigning the name after ShowAD still works: even if AD_Complate ran inside
                    // ShowAD, it only changes iScene, and the name is read later in Update. While
                    // iStoryChapter1Number is -1, the movie scene is chosen instead of the stage.
                    if (MultiPlayMenuManager.Instance.mProgress.data.iStoryChapter1Number == -1)
                    {
                        strLoadGameStageName = "movie_1-1";
                    }
                    else
                    {
                        strLoadGameStageName = "1-1";
                    }
                }
            }

            /// <summary>
            /// Slot 1 needs iClearStageCount of at least 1. The rest of the flow matches
            /// pressStage1_1, without the movie branch.
            /// </summary>
            public void pressStage1_2()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 1)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "1-2";
                }
            }

            /// <summary>
            /// Slot 2 needs a clear count of 2.
            /// </summary>
            public void pressStage1_3()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 2)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "1-3";
                }
            }

            /// <summary>
            /// Slot 3 needs a clear count of 3.
            /// </summary>
            public void pressStage1_4()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 3)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "1-4";
                }
            }

            /// <summary>
            /// Slot 4 needs a clear count of 4.
            /// </summary>
            public void pressStage1_5()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 4)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "1-5";
                }
            }

            /// <summary>
            /// Slot 5 needs a clear count of 5, the last stage of chapter one.
            /// </summary>
            public void pressStage1_6()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 5)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "1-6";
                }
            }

            /// <summary>
            /// Slot 6, the first stage of chapter two, needs a clear count of 6.
            /// </summary>
            public void pressStage2_1()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                MultiPlayMenuManager Mul = MultiPlayMenuManager.Instance;

                if (Mul.mProgress.data.iClearStageCount < 6)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    Mul.stopSound = stopSound;
                    Mul.playSound = playSound;
                    Mul.AdComplateAction = AD_Complate;

                    Mul.ShowAD();

                    // The movie scene is picked only when chapter one's story value is set and
                    // chapter two's is still -1; otherwise the stage loads directly.
                    if ((Mul.mProgress.data.iStoryChapter1Number != -1) && (Mul.mProgress.data.iStoryChapter2Number == -1))
                    {
                        strLoadGameStageName = "movie_2-1";
                    }
                    else
                    {
                        strLoadGameStageName = "2-1";
                    }
                }
            }

            /// <summary>
            /// Slot 7 needs a clear count of 7.
            /// </summary>
            public void pressStage2_2()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 7)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "2-2";
                }
            }

            /// <summary>
            /// Slot 8 needs a clear count of 8.
            /// </summary>
            public void pressStage2_3()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 8)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "2-3";
                }
            }

            /// <summary>
            /// Slot 9 needs a clear count of 9.
            /// </summary>
            public void pressStage2_4()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 9)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "2-4";
                }
            }

            /// <summary>
            /// Slot 10 needs a clear count of 10.
            /// </summary>
            public void pressStage2_5()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 10)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "2-5";
                }
            }

            /// <summary>
            /// Slot 11 needs a clear count of 11, the last stage of chapter two.
            /// </summary>
            public void pressStage2_6()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 11)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "2-6";
                }
            }
            
            /// <summary>
            /// Slot 12, the first stage of chapter three, needs a clear count of 12.
            /// </summary>
            public void pressStage3_1()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 12)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    // The movie scene is chosen only when both earlier chapters' story values are
                    // set and chapter three's is still -1.
                    if ((MultiPlayMenuManager.Instance.mProgress.data.iStoryChapter1Number != -1) &&
                        (MultiPlayMenuManager.Instance.mProgress.data.iStoryChapter2Number != -1) &&
                        (MultiPlayMenuManager.Instance.mProgress.data.iStoryChapter3Number == -1))
                    {
                        strLoadGameStageName = "movie_3-1 Choise";
                    }
                    else
                    {
                        strLoadGameStageName = "3-1";
                    }
                }
            }

            /// <summary>
            /// Slot 13 needs a clear count of 13.
            /// </summary>
            public void pressStage3_2()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 13)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "3-2";
                }
            }

            /// <summary>
            /// Slot 14 needs a clear count of 14.
            /// </summary>
            public void pressStage3_3()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 14)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "3-3";
                }
            }

            /// <summary>
            /// Slot 15 needs a clear count of 15.
            /// </summary>
            public void pressStage3_4()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 15)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "3-4";
                }
            }

            /// <summary>
            /// Slot 16 needs a clear count of 16.
            /// </summary>
            public void pressStage3_5()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 16)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "3-5";
                }
            }

            /// <summary>
            /// Slot 17 needs a clear count of 17, the last stage of chapter three.
            /// </summary>
            public void pressStage3_6()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 17)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "3-6";
                }
            }

            /// <summary>
            /// Slot 18, the first stage of chapter four, needs a clear count of 18. It loads the
            /// stage directly, with no movie branch.
            /// </summary>
            public void pressStage4_1()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 18)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "4-1";
                }
            }

            /// <summary>
            /// Slot 19 needs a clear count of 19.
            /// </summary>
            public void pressStage4_2()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 19)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "4-2";
                }
            }

            /// <summary>
            /// Slot 20 needs a clear count of 20.
            /// </summary>
            public void pressStage4_3()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 20)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "4-3";
                }
            }

            /// <summary>
            /// Slot 21 needs a clear count of 21.
            /// </summary>
            public void pressStage4_4()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 21)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    // This is the only stage handler that passes false to ShowAD; the rest of its
                    // flow matches the others.
                    MultiPlayMenuManager.Instance.ShowAD(false);

                    strLoadGameStageName = "4-4";
                }
            }

            /// <summary>
            /// Slot 22 needs a clear count of 22.
            /// </summary>
            public void pressStage4_5()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 22)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "4-5";
                }
            }

            /// <summary>
            /// Slot 23, the last of the 24 slots, needs a clear count of 23.
            /// </summary>
            public void pressStage4_6()
            {
                if (iScene != DEF_SCENE_STAGE_SELECT)
                    return;

                if (MultiPlayMenuManager.Instance.mProgress.data.iClearStageCount < 23)
                    return;

                if ((Time.time - fLastStageButtonClickTime) > 3.0f)
                {
                    fLastStageButtonClickTime = Time.time;

                    MultiPlayMenuManager.Instance.stopSound = stopSound;
                    MultiPlayMenuManager.Instance.playSound = playSound;
                    MultiPlayMenuManager.Instance.AdComplateAction = AD_Complate;

                    MultiPlayMenuManager.Instance.ShowAD();

                    strLoadGameStageName = "4-6";
                }
            }

        }
