// Stand-in for the Google Play Games sign-in service (GooglePlayGames.PlayGamesPlatform). There is
// no sign-in service here: the local user signs in at once, achievement progress is recorded and
// printed, and the achievements screen prints what was recorded.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; }

		readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		/// <summary>Makes a new platform the active one.</summary>
		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("signed in");
			callback?.Invoke(true);
		}

		public void SignOut()
		{
			authenticated = false;
			Console.WriteLine("signed out");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			this.progress[achievementID] = progress;
			Console.WriteLine("achievement " + achievementID + ": " + progress + "%");
			callback?.Invoke(true);
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("achievements: " + (progress.Count == 0 ? "none" : string.Join(", ", progress.Keys)));
		}
	}
}
