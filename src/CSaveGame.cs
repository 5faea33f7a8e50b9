using UnityEngine;
using System;

/// <summary>
/// Responsible for handling the save game, and serializing / deserializing it off disk
/// </summary>
public class CSaveGame
{
	/// <summary>
	/// Constructor to startup save game as a new game with no saved data
	/// </summary>
	public CSaveGame()
	{
		data = new SaveData();
		mLoadedTime = System.DateTime.Now;
	}

	/// <summary>
	/// The data saved to disk
	/// </summary>
	public SaveData data;
	public string json;

	#region "Saving"

	/// <summary>
	/// Playing time of earlier sessions and the time this session was loaded
	/// </summary>
	TimeSpan mPlayingTime;
	DateTime mLoadedTime;

	/// <summary>
	/// Creates an instance of SaveGame from the bytes of a saved file
	/// </summary>
	/// <param name="b"></param>
	/// <returns></returns>
	public static CSaveGame FromBytes(byte[] b)
	{
		// Bytes must be decoded with the same Encoding.Default used in ToBytes, which depends on
		// the platform.
		return FromString(System.Text.Encoding.Default.GetString(b));
	}

	/// <summary>
	/// Converts SaveGame into bytes for serialization
	/// </summary>
	/// <returns></returns>
	public byte[] ToBytes()
	{
		return System.Text.Encoding.Default.GetBytes(this.ToString());
	}

	/// <summary>
	/// Converts the last string written to disk into bytes
	/// </summary>
	/// <returns></returns>
	public byte[] ToBytesFromDiskString()
	{
		// json stays null until SaveToDisk has run.
		return System.Text.Encoding.Default.GetBytes(json);
	}

	/// <summary>
	/// Converts the save game to an encryped string used for serialization
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		// Returns the encrypted payload rather than readable text; JsonUtility writes only
		// SaveData's public serializable fields.
		return Etc.EncryptText(JsonUtility.ToJson(data),key);
	}

	/// <summary>
	/// Calculates the total playing time of the game since the game started up
	/// by using a diff from local date time now to startup time
	/// </summary>
	public TimeSpan TotalPlayingTime
	{
		get
		{
			// Earlier sessions plus local wall time since load. For example, 60000 ms saved and
			// loaded two minutes ago gives three minutes.
			TimeSpan lCurrent = System.DateTime.Now.Subtract(mLoadedTime);
			return mPlayingTime.Add(lCurrent);
		}
	}

	/// <summary>
	/// Static method to load the save game from disk, and if there is a failure, defaults
	/// back to a new save game structure
	/// </summary>
	/// <returns></returns>
	public static CSaveGame LoadFromDisk()
	{
		var savedGameJson = PlayerPrefs.GetString(PlayerPrefsKey, string.Empty);
		if (string.IsNullOrEmpty(savedGameJson))
		{
			return new CSaveGame();
		}
		else
		{
			// Any decrypt or parse failure silently starts a new game, and the next save
			// overwrites the old data.
			try
			{
				return CSaveGame.FromString(savedGameJson);
			}
			catch (System.Exception)
			{
				return new CSaveGame();
			}
		}
	}

	/// <summary>
	/// Converts the encrypted disk string version of the save game back into a save game
	/// </summary>
	/// <param name="s"></param>
	/// <returns></returns>
	public static CSaveGame FromString(string s)
	{
		var sg = new CSaveGame();
		
		sg.data = JsonUtility.FromJson<SaveData>(Etc.DecryptText(s, key));
		// A stored total of zero or less counts as no playing time.
		if (sg.data.TotalMilliseconds > 0)
		{
			sg.mPlayingTime = TimeSpan.FromMilliseconds(sg.data.TotalMilliseconds);
		}
		else
		{
			sg.mPlayingTime = default(System.TimeSpan);
		}
		sg.mLoadedTime = System.DateTime.Now;
		return sg;
	}


	/// <summary>
	/// Writes the current playing time to the save, and saves the game to disk
	/// using Player Prefs
	/// </summary>
	public void SaveToDisk()
	{
		// Playing time must be copied into data before ToString encrypts it.
		data.TotalMilliseconds = TotalPlayingTime.TotalMilliseconds;
		json = ToString();
		PlayerPrefs.SetString(PlayerPrefsKey, json);
	}
	#endregion
	#region "Helpers"

	/// <summary>
	/// The playerprefs key used, which is the default file name
	/// </summary>
	public static string PlayerPrefsKey = "gamestate";

	static string key = "YOUR_SAVE_ENCRYPTION_KEY";
	#endregion
	#region "Data Structure"

	/// <summary>
	/// Custom data structure, needs to be serializable so the attributes are public and tagged
	/// as serializable
	/// </summary>

	[System.Serializable]
	public class SaveData
	{
		public string playerID;
		public bool bEnableSound;

		public int iClearStageCount;
		public int iDeathCount;

		public int iVolume;

		public int iStoryChapter1Number;
		public int iStoryChapter2Number;
		public int iStoryChapter3Number;
		public int iStoryChapter4Number;

		public bool bEnding1;
		public bool bEnding2;
		public bool bEnding3;

		public double TotalMilliseconds;

		public SaveData()
		{
			clear();
		}

		/// <summary>
		/// True for untouched progress: no cleared stages, no deaths and volume at its default 100.
		/// </summary>
		public bool isZero()
		{
			return iClearStageCount < 1 && iVolume == 100 && iDeathCount < 1;
		}

		public void clear()
		{
			bEnableSound = true;
			TotalMilliseconds = 0;
			iDeathCount = 0;
			StageInit();
			iVolume = 100;
			playerID = "playerID";
		}

		/// <summary>
		/// Resets story progress only; sound, volume, deaths, play time and ID are kept.
		/// </summary>
		public void StageInit()
		{
			// -1 marks a chapter with no recorded number; isStageAllClear depends on it.
			iStoryChapter1Number = -1;
			iStoryChapter2Number = -1;
			iStoryChapter3Number = -1;
			iStoryChapter4Number = -1;
			iClearStageCount = 0;

			bEnding1 = false;
			bEnding2 = false;
			bEnding3 = false;
		}

		public bool isStageAllClear()
		{
			// All four chapters must be set and at least 24 stages cleared.
			return iStoryChapter1Number != -1 && iStoryChapter2Number != -1 && iStoryChapter3Number != -1 && iStoryChapter4Number != -1 && iClearStageCount >= 24;
		}
	}

	#endregion
}
