// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). There are no scene files here:
// a load takes effect at the next frame, destroys every object that is not kept, and raises
// sceneLoaded so the host builds the scene's objects.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode
	{
		Single, Additive
	}

	public static class SceneManager
	{
		/// <summary>Stand-in only: the scene names of the build, by build index.</summary>
		public static string[] buildScenes = new string[0];

		static Scene active;
		static string pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName)
		{
			pending = sceneName;
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Length)
			{
				Debug.Log("Scene with build index " + sceneBuildIndex + " is not in the build");
				return;
			}
			pending = buildScenes[sceneBuildIndex];
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		internal static void loadPending()
		{
			if (pending == null)
				return;
			string name = pending;
			pending = null;
			foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToArray())
				Engine.destroyNow(o);
			active = new Scene { name = name, buildIndex = Array.IndexOf(buildScenes, name) };
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
