/*
 * Drives the title menu through clicks, keys, slides and frame counts. It checks panel positions,
 * widget alphas, lock icons, scene loads and the saved progress that decides which stages and
 * stories open. Each test saves progress before starting the game, and ads are counted from the
 * lines the game prints.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The title menu (CUI) through the example's "Main" scene.</summary>
public class MenuTests : GameTest
{
	static float Alpha(string name)
	{
		return Find(name).GetComponent<UIWidget>().alpha;
	}

	static bool Parked(string panel)
	{
		// A panel that is not shown is moved far to the left, so an x below -5000 means hidden.
		return Find(panel).transform.localPosition.x < -5000f;
	}

	static bool Locked(string stage)
	{
		return Etc.getChildGameObject(Find(stage), "lock").activeSelf;
	}

	/// <summary>
	/// Each ad shown prints a line with this prefix, so the count is the number of ads so far.
	/// </summary>
	int Ads { get { return Regex.Matches(Output.ToString(), "ad: ").Count; } }

	void OpenStageSelect(int cleared, int story1 = -1, int story2 = -1, int story3 = -1)
	{
		Saved(d => { d.iClearStageCount = cleared; d.iStoryChapter1Number = story1; d.iStoryChapter2Number = story2; d.iStoryChapter3Number = story3; });
		Start();
		Run("click TabToStart", "frames 80");
	}

	[Fact]
	public void TitleFadesInAndTapOpensStageSelect()
	{
		Start();
		Assert.True(Find("character").GetComponent<SpriteRenderer>().color.a < 0.1f);
		Run("frames 80");
		Assert.Equal(1f, Find("character").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1f, Alpha("SettingButton"));
		Assert.InRange(Find("Title").GetComponent<SpriteRenderer>().color.a, 0.77f, 0.773f);
		// The tap prompt pulses as the absolute sine of 1.5 times the game time, checked to three
		// decimals.
		Assert.Equal(Mathf.Abs(Mathf.Sin(Time.time * 1.5f)), Alpha("TabToStart"), 3);

		Run("click TabToStart", "frames 80");
		Assert.True(Parked("Main"));
		Assert.False(Parked("StageSelect"));
		Assert.Equal(1f, Alpha("Stage_1-1"));
		Assert.Equal(1f, Alpha("Stage_backbutton"));
	}

	[Fact]
	public void StageSelectFollowsTheSavedClearCountAndTheCentredStage()
	{
		// Counting Stage_1-1 as 0, a stage opens when its place in the order is at most the clear
		// count. With 7, Stage_2-2 (place 7) is open and Stage_2-3 (place 8) is locked.
		OpenStageSelect(7);
		Assert.False(Locked("Stage_1-1"));
		Assert.False(Locked("Stage_2-2"));
		Assert.True(Locked("Stage_2-3"));
		Assert.True(Locked("Stage_4-6"));

		Run("center Stage_2-3", "frames 1");
		Assert.Equal("chapter02", Etc.getChildGameObject(Find("StageSelect"), "Title").GetComponent<UISprite>().spriteName);
		Assert.Equal("PageOn", Find("PageNumber (2)").GetComponent<UISprite>().spriteName);
		Assert.Equal("PageOff", Find("PageNumber (0)").GetComponent<UISprite>().spriteName);
		Assert.Equal(1f, Find("Stage_2-3").transform.localScale.x, 4);
		// Centring Stage_2-3 scales it to 1, its neighbour to about 0.967 and a far stage to 0.9.
		Assert.Equal(0.96667f, Find("Stage_2-4").transform.localScale.x, 4);
		Assert.Equal(0.9f, Find("Stage_1-1").transform.localScale.x, 4);

		Run("click Stage_backbutton", "frames 80");
		Assert.False(Parked("Main"));
		Assert.True(Parked("StageSelect"));
	}

	[Fact]
	public void AnOpenStageShowsTheAdFadesAndLoads()
	{
		OpenStageSelect(0, story1: 0);
		Run("click Stage_1-2");
		Assert.Equal(0, Ads);

		Run("click Stage_1-1");
		Assert.Equal(1, Ads);
		Assert.Contains("ad: rewardedVideo", Output.ToString());
		Run("frames 15");
		// Fifteen frames in, the tapped stage is half faded; by 65 frames the 1-1 scene has
		// loaded.
		Assert.InRange(Alpha("Stage_1-1"), 0.1f, 0.9f);
		Run("frames 50");
		Assert.Equal("1-1", SceneManager.GetActiveScene().name);
		Assert.True(Find("CGame"));
	}

	[Fact]
	public void ASecondTapWithinThreeSecondsDoesNothing()
	{
		OpenStageSelect(3, story1: 0);
		// With three cleared, Stage_1-2 opens and shows one ad; the tap prompt and Stage_1-3,
		// clicked right after, are ignored.
		Run("click Stage_1-2", "click TabToStart", "click Stage_1-3");
		Assert.Equal(1, Ads);
		// A tap is still ignored 180 frames later. After 190 frames it goes through, with a second
		// ad and the 1-3 scene.
		Run("frames 180", "click Stage_1-3");
		Assert.Equal(1, Ads);
		Run("frames 10", "click Stage_1-3", "frames 80");
		Assert.Equal(2, Ads);
		Assert.Equal("1-3", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EachChapterOpensOneStageAfterAnother()
	{
		// Six cleared opens Stage_2-1 (place 6) but not Stage_2-2, so clicking the locked stage
		// gives no ad.
		OpenStageSelect(6, story1: 0, story2: 0);
		Assert.False(Locked("Stage_2-1"));
		Assert.True(Locked("Stage_2-2"));
		Run("click Stage_2-2");
		Assert.Equal(0, Ads);
		Run("click Stage_2-1", "frames 80");
		Assert.Equal("2-1", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("Stage_1-1", 24, -1, -1, -1, "movie_1-1")]
	[InlineData("Stage_2-1", 24, 1, -1, -1, "movie_2-1")]
	[InlineData("Stage_2-1", 24, -1, -1, -1, "2-1")]
	[InlineData("Stage_3-1", 24, 1, 2, -1, "movie_3-1 Choise")]
	[InlineData("Stage_3-1", 24, 1, 2, 0, "3-1")]
	public void AChapterOpensWithItsStoryUntilTheStoryIsSeen(string stage, int cleared, int story1, int story2, int story3, string scene)
	{
		// Traced from the rows: Stage_1-1 plays movie_1-1 while chapter 1's story is -1. Stage_2-1
		// plays movie_2-1 only when chapter 1's is set and chapter 2's is -1, and goes straight to
		// 2-1 when chapter 1's is -1. Stage_3-1 plays its story scene until chapter 3's number is
		// set.
		OpenStageSelect(cleared, story1, story2, story3);
		Run("click " + stage, "frames 80");
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SettingsSetShowAndSaveTheVolumeAndSignIn()
	{
		Saved(d => d.iVolume = 40);
		Start();
		Run("click SettingButton", "frames 80");
		Assert.Equal("40%", Find("VolumeVal").GetComponent<UILabel>().text);
		// Sliding to 0.5 shows 50% and sets the music to 0.2, so menu music plays at 0.4 of the
		// slider value; sliding to 0 mutes it.
		Run("slide VolumeContorl 0.5", "frames 1");
		AudioSource music = Find("UI Root").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("50%", Find("VolumeVal").GetComponent<UILabel>().text);
		Assert.Equal(0.2f, music.volume, 4);
		Assert.False(music.mute);
		Run("slide VolumeContorl 0", "frames 1");
		Assert.Equal("0%", Find("VolumeVal").GetComponent<UILabel>().text);
		Assert.True(music.mute);

		// The first achievements click signs in and relabels the account button. The next click
		// shows the achievements, and the account button then signs out.
		Run("click AchievementButton", "frames 1");
		Assert.Contains("signed in", Output.ToString());
		Assert.Equal("SIGN OUT", Etc.getChildGameObject(Find("GoogleButton"), "Label").GetComponent<UILabel>().text);
		Run("click AchievementButton", "click QuavovoButton", "click GoogleButton", "frames 1");
		Assert.Contains("achievements: none", Output.ToString());
		Assert.Contains("open url: https://", Output.ToString());
		Assert.Equal("SIGN IN", Etc.getChildGameObject(Find("GoogleButton"), "Label").GetComponent<UILabel>().text);

		Run("click Setting_backbutton", "click Main_backbutton", "click Exit_Yes");
		Assert.True(Host.quit);
		Assert.Equal(0, Progress.iVolume);
	}

	[Fact]
	public void TheSavedVolumeReachesTheSliderAndIsCappedAtOneHundred()
	{
		Saved(d => d.iVolume = 30);
		Start();
		Assert.Equal(0.3f, Find("VolumeContorl").GetComponent<UISlider>().value, 4);
		Saved(d => d.iVolume = 150);
		Start();
		Run("click SettingButton", "frames 1");
		// A saved 150 shows as 100% and is held as 100.
		Assert.Equal("100%", Find("VolumeVal").GetComponent<UILabel>().text);
		Assert.Equal(100, MultiPlayMenuManager.Instance.mProgress.data.iVolume);
	}

	[Fact]
	public void EscapeOpensTheExitPromptAndGoesBack()
	{
		Start();
		// Escape on the title opens the exit prompt and a second Escape closes it. Escape in the
		// settings closes them without quitting.
		Run("frames 80", "key Escape", "frames 80");
		Assert.True(Parked("Main"));
		Assert.False(Parked("Exit"));
		Run("key Escape", "frames 80");
		Assert.False(Parked("Main"));
		Assert.True(Parked("Exit"));
		Run("click SettingButton", "frames 2", "key Escape", "frames 80");
		Assert.True(Parked("Setting"));
		Assert.False(Host.quit);
		Run("key Escape", "frames 2", "click Exit_Yes");
		Assert.True(Host.quit);
		Assert.Contains("quit", Output.ToString());
	}

	[Fact]
	public void WithEveryStageClearedTheMenuStartsTheStoryOver()
	{
		Saved(d => { d.iClearStageCount = 24; d.iStoryChapter1Number = d.iStoryChapter2Number = d.iStoryChapter3Number = d.iStoryChapter4Number = 1; d.iDeathCount = 5; });
		Start();
		CSaveGame.SaveData saved = Progress;
		// With all 24 stages cleared and every story seen, starting resets the clear count to 0
		// and chapter 4's story to -1, but keeps the death count.
		Assert.Equal(0, saved.iClearStageCount);
		Assert.Equal(-1, saved.iStoryChapter4Number);
		Assert.Equal(5, saved.iDeathCount);
	}
}
