// Stand-in for the Unity Ads service (UnityEngine.Advertisements). There is no ad network here: an
// ad is always ready, and showing one prints its placement and reports Finished at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed, Skipped, Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("ad: " + placementId + " shown");
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
