// Stand-in for the Unity engine: scenes by build index, set by the host, and their loading.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		public int buildIndex { get; }
		internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		static Scene active = new Scene(-1, string.Empty);

		public static Scene GetActiveScene() { return active; }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			AsyncOperation op = new AsyncOperation { scene = sceneBuildIndex };
			Engine.loads.Add(op);
			return op;
		}
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Array.IndexOf(Engine.scenes, sceneName)); }
		/// <summary>Loads at once: for the host's first scene.</summary>
		public static void LoadScene(string sceneName) { Activate(Array.IndexOf(Engine.scenes, sceneName)); }

		/// <summary>The old scene's objects go, all but those kept with DontDestroyOnLoad; then sceneLoaded fires.</summary>
		internal static void Activate(int index)
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (!Engine.Persists(g)) Engine.Kill(g);
			active = new Scene(index, Engine.scenes[index]);
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
		internal static void Clear()
		{
			sceneLoaded = null;
			active = new Scene(-1, string.Empty);
		}
	}
}
