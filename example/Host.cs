/*
 * Runs the game as a line-driven command interpreter. Start resets the engine, hooks scene-loaded
 * and quitting, loads "Main" and runs one frame; every later scene load builds its objects through
 * Scenes, chosen by name or build index. Command turns each line into key or touch input, messages
 * to named active objects, scene loads or fixed FRAME steps, and Show reads the scene, player,
 * lives, overlays and save file back as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: the build list, a scene's objects when it loads, frames of 1/50 s and
/// the player's input, one command at a time.
/// </summary>
public static class Host
{
	public const float FRAME = 0.02f;

	public static bool quit;

	/// <summary>"Main" (0), the stages "1-1" to "4-6" (1 to 24), then the story scenes.</summary>
	public static readonly string[] BuildList = new[] { "Main" }
		.Concat(Enumerable.Range(0, 24).Select(i => (i / 6 + 1) + "-" + (i % 6 + 1)))
		.Concat(new[] { "movie_1-1", "movie_2-1", "movie_3-1 Choise", "movie_ending Choise" }).ToArray();

	/// <summary>
	/// Last position of each finger id from touch or move, kept until lift reports it.
	/// </summary>
	static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();

	/// <summary>Starts the game afresh: everything is destroyed, "Main" loads and one frame runs.</summary>
	public static void Start(string prefsPath = "playerprefs.txt")
	{
		Engine.Reset();
		quit = false;
		fingers.Clear();
		PlayerPrefs.path = prefsPath;
		SceneManager.buildScenes = BuildList;
		// Removing before adding leaves one subscription of each handler when Start runs again.
		SceneManager.sceneLoaded -= onSceneLoaded;
		SceneManager.sceneLoaded += onSceneLoaded;
		Application.quitting -= onQuit;
		Application.quitting += onQuit;
		SceneManager.LoadScene("Main");
		Engine.RunFrame(FRAME);
	}

	static void onQuit()
	{
		Console.WriteLine("quit");
		quit = true;
	}

	static void onSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Console.WriteLine("scene loaded: " + scene.name);
		// Build indices follow BuildList, so 1 to 24 are stages: "2-3" is (2-1)*6+3 = 9.
		if (scene.name == "Main")
			Scenes.BuildMain();
		else if (scene.buildIndex >= 1 && scene.buildIndex <= 24)
			Scenes.BuildStage();
		else
			Console.WriteLine(scene.name + " is a story scene; its scripts are not part of this code, so it has no layout here");
	}

	public static void Frames(int count)
	{
		// Stops as soon as quit is set, even mid-run.
		for (int i = 0; i < count && !quit; i++)
			Engine.RunFrame(FRAME);
	}

	/// <summary>Runs one command; see README for the list.</summary>
	public static void Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		// The rest of the line rejoined with single spaces, so names like "UIWrap Content" work.
		string arg = string.Join(" ", w.Skip(1));
		GameObject target;
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1])); break;
			case "key": Input.TapKey(key(w[1])); break;
			case "hold": Input.SetKey(key(w[1]), true); break;
			case "release": Input.SetKey(key(w[1]), false); break;
			case "touch":
			case "move":
				fingers[int.Parse(w[1])] = new Vector2(number(w[2]), number(w[3]));
				Input.SetTouch(int.Parse(w[1]), fingers[int.Parse(w[1])], w[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved);
				break;
			case "lift":
				// Needs an earlier touch or move for this finger id, else the lookup throws
				// KeyNotFoundException.
				Input.SetTouch(int.Parse(w[1]), fingers[int.Parse(w[1])], TouchPhase.Ended);
				fingers.Remove(int.Parse(w[1]));
				break;
			// find gives null for absent or inactive objects, and Unity's bool conversion then
			// skips the send.
			case "click": if ((target = find(arg))) target.SendMessage("OnClick"); break;
			case "press": if ((target = find(arg))) target.SendMessage("OnPress", true); break;
			case "unpress": if ((target = find(arg))) target.SendMessage("OnPress", false); break;
			case "slide":
				// The name is every word between the command and the last: "slide VolumeContorl
				// 0.5" sets that slider to 0.5.
				if ((target = find(string.Join(" ", w.Skip(1).Take(w.Length - 2)))))
					target.GetComponent<UISlider>().value = number(w[w.Length - 1]);
				break;
			case "center":
				if ((target = find(arg)))
					((UICenterOnChild[])UnityEngine.Object.FindObjectsOfType(typeof(UICenterOnChild)))[0].CenterOn(target.transform);
				break;
			case "event":
				// Only one word names the object here, the next is the message.
				if ((target = find(w[1]))) target.SendMessage(w[2]);
				break;
			case "scene": SceneManager.LoadScene(arg); break;
			case "background": Engine.SendToAll("OnApplicationPause", true); break;
			case "show": Console.WriteLine(Show()); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	static KeyCode key(string name)
	{
		// Case is ignored, so "space" gives KeyCode.Space; an unknown name throws.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static float number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject find(string name)
	{
		GameObject found = GameObject.Find(name);
		if (!found)
			Console.WriteLine("no active object named " + name);
		return found;
	}

	/// <summary>The scene, the player, the lives, the overlays that are up and the saved progress.</summary>
	public static string Show()
	{
		var lines = new List<string> { "scene: " + SceneManager.GetActiveScene().name };
		GameObject player = GameObject.Find("Player");
		if (player)
			lines.Add(string.Format("player: {0} state {1}{2}", player.transform.position,
				player.GetComponent<Animator>().GetInteger("State"), player.GetComponent<CPlayer>().isDie() ? " dead" : ""));
		if (Scenes.Lives)
			lines.Add("lives: " + Scenes.Lives.text);
		string[] overlays = SceneManager.GetActiveScene().name == "Main" ? new[] { "Main", "StageSelect", "Setting", "Exit" } : new[] { "RetryUI", "PauseUI" };
		// An overlay counts as up when found with local x above -5000, so a panel moved far left
		// reads as down.
		lines.Add("up: " + string.Join(" ", overlays.Where(n => GameObject.Find(n) && GameObject.Find(n).transform.localPosition.x > -5000f)));
		MultiPlayMenuManager mgr = MultiPlayMenuManager.Instance;
		if (mgr)
		{
			// Reads the file again instead of mProgress, so this is what was last written to disk.
			CSaveGame.SaveData d = CSaveGame.LoadFromDisk().data;
			lines.Add(string.Format("saved: cleared {0}, deaths {1}, volume {2}, story {3} {4} {5} {6}", d.iClearStageCount,
				d.iDeathCount, d.iVolume, d.iStoryChapter1Number, d.iStoryChapter2Number, d.iStoryChapter3Number, d.iStoryChapter4Number));
		}
		return string.Join(Environment.NewLine, lines);
	}
}
