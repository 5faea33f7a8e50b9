using UnityEngine;
using UnityEngine.Advertisements;
using GooglePlayGames;

/// <summary>
/// One per game, kept across scene loads: holds the saved progress, shows the ads and talks to the
/// sign-in service. A second copy, made when "Main" loads again, destroys itself.
/// </summary>
public class MultiPlayMenuManager : MonoBehaviour {

	public static MultiPlayMenuManager Instance;

	public const string ACHIEVEMENT_CHAPTER1 = "achievement_chapter1_clear";
	public const string ACHIEVEMENT_CHAPTER2 = "achievement_chapter2_clear";
	public const string ACHIEVEMENT_CHAPTER3 = "achievement_chapter3_clear";
	public const string ACHIEVEMENT_CHAPTER4 = "achievement_chapter4_clear";
	public const string ACHIEVEMENT_FIRST_DEATH = "achievement_first_death";

	const string STORE_URL = "https://play.google.com/store/apps/developer?id=Quavovo";

	public CSaveGame mProgress;

	// Set by the scene that asks for an ad: the sound hooks and what runs once the ad closes.
	public System.Action playSound;
	public System.Action stopSound;
	public System.Action AdComplateAction;

	public bool onRewardVideoClosed;
	public bool RewardBasedVideoRewarded;

	void Awake() {
		if (Instance && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);

		mProgress = CSaveGame.LoadFromDisk ();
		PlayGamesPlatform.Activate ();
	}

	public void SaveProgress() {
		mProgress.SaveToDisk ();
	}

	void OnApplicationQuit() {
		SaveProgress ();
	}

	/// <summary>
	/// False when no ad is ready. Otherwise the sound stops while the rewarded (reward) or plain ad
	/// shows; when it closes the flags are set, the sound comes back and AdComplateAction runs.
	/// </summary>
	public bool ShowAD(bool reward = true) {
		string placement = reward ? "rewardedVideo" : "video";
		if (!Advertisement.IsReady (placement))
			return false;

		if (stopSound != null)
			stopSound ();

		ShowOptions options = new ShowOptions ();
		options.resultCallback = (ShowResult result) => {
			onRewardVideoClosed = true;
			RewardBasedVideoRewarded = reward && result == ShowResult.Finished;
			if (playSound != null)
				playSound ();
			if (AdComplateAction != null)
				AdComplateAction ();
		};
		Advertisement.Show (placement, options);
		return true;
	}

	public bool Authenticated {
		get { return Social.localUser.authenticated; }
	}

	public void SocialLogin() {
		Social.localUser.Authenticate ((bool success) => {});
	}

	public void SignOut() {
		PlayGamesPlatform.Instance.SignOut ();
	}

	/// <summary>
	/// When signed in, reports each chapter whose six stages are cleared and the first death.
	/// </summary>
	public void UnlockAchievement() {
		if (!Authenticated)
			return;

		string[] chapters = { ACHIEVEMENT_CHAPTER1, ACHIEVEMENT_CHAPTER2, ACHIEVEMENT_CHAPTER3, ACHIEVEMENT_CHAPTER4 };
		for (int i = 0; i < chapters.Length; ++i) {
			if (mProgress.data.iClearStageCount >= (i + 1) * 6)
				Social.ReportProgress (chapters [i], 100.0, (bool success) => {});
		}
		if (mProgress.data.iDeathCount > 0)
			Social.ReportProgress (ACHIEVEMENT_FIRST_DEATH, 100.0, (bool success) => {});
	}

	public void moreApps() {
		Application.OpenURL (STORE_URL);
	}
}
