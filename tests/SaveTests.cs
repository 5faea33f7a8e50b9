/*
 * Saves progress to PlayerPrefs and reads it back, checking the values and the playing time, and
 * checks that unreadable text gives a new game.
 */
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void SavedProgressLoadsBackWithItsPlayingTime()
	{
		var game = new CSaveGame();
		game.data.iClearStageCount = 7;
		game.data.iVolume = 40;
		game.data.iStoryChapter1Number = 2;
		System.Threading.Thread.Sleep(20);
		game.SaveToDisk();

		// The stored text does not carry the field names in the clear.
		Assert.DoesNotContain("iClearStageCount", PlayerPrefs.GetString(CSaveGame.PlayerPrefsKey, ""));
		CSaveGame loaded = CSaveGame.LoadFromDisk();
		Assert.Equal(7, loaded.data.iClearStageCount);
		Assert.Equal(40, loaded.data.iVolume);
		Assert.Equal(2, loaded.data.iStoryChapter1Number);
		Assert.True(game.data.TotalMilliseconds >= 20);
		Assert.True(loaded.TotalPlayingTime.TotalMilliseconds >= game.data.TotalMilliseconds);
	}

	[Fact]
	public void TextThatIsNotASaveLoadsAsANewGame()
	{
		// Plain text, and text encrypted under another key, both load as the defaults: 0 cleared,
		// volume 100 and story -1.
		foreach (string text in new[] { "not a save", Etc.EncryptText("{\"iClearStageCount\":9}", "another key") })
		{
			PlayerPrefs.SetString(CSaveGame.PlayerPrefsKey, text);
			CSaveGame.SaveData data = CSaveGame.LoadFromDisk().data;
			Assert.Equal(0, data.iClearStageCount);
			Assert.Equal(100, data.iVolume);
			Assert.Equal(-1, data.iStoryChapter1Number);
		}
	}
}
