/*
 * Base for the game tests. Each test sends the console into Output, points PlayerPrefs at its own
 * temporary file and drives the game through Host text commands. Dispose restores the console and
 * screen, deletes the file, and fails the test if any exception was printed.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh with its own preferences file; what the game prints is
/// kept in Output.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	protected readonly StringWriter Output = new StringWriter();
	/// <summary>
	/// Kept so that Dispose can put the real console back.
	/// </summary>
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(Output);
		PlayerPrefs.path = prefs;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
		Screen.SetResolution(1280, 720, false);
		Assert.DoesNotContain("Exception in", Output.ToString());
	}

	/// <summary>Saves progress before the game starts.</summary>
	protected void Saved(Action<CSaveGame.SaveData> change)
	{
		var save = new CSaveGame();
		change(save.data);
		save.SaveToDisk();
	}

	protected static CSaveGame.SaveData Progress { get { return CSaveGame.LoadFromDisk().data; } }

	protected void Start()
	{
		Host.Start(prefs);
	}

	protected void StartStage(string stage = "1-1", Action<CSaveGame.SaveData> save = null)
	{
		if (save != null)
			Saved(save);
		Start();
		// A scene load takes effect on a later frame, so frames are run before the test looks at
		// the stage.
		Run("scene " + stage, "frames 2");
	}

	protected static void Place(float x)
	{
		Find("Player").transform.position = new Vector3(x, 0.13f, -0.2f);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string c in commands)
			Host.Command(c);
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}
}
