// Stand-in for UnityEngine.SceneManagement: scenes are built in code by builders the host
// registers with Engine.RegisterScene; single and additive loads, async loads with progress,
// unloads, the active scene and activeSceneChanged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene : IEquatable<Scene>
	{
		internal readonly int handle;
		private readonly string sceneName;
		internal Scene(int handle, string name) { this.handle = handle; sceneName = name; }
		public string name => sceneName;
		public bool IsValid() => handle != 0;
		public bool isLoaded => Engine.loadedScenes.Contains(this);
		public GameObject[] GetRootGameObjects()
		{
			int h = handle;
			return Engine.LiveObjects().Where(g => g.sceneValue.handle == h && g.transform.parent == null).ToArray();
		}
		public bool Equals(Scene o) => handle == o.handle;
		public override bool Equals(object o) => o is Scene s && Equals(s);
		public override int GetHashCode() => handle;
		public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
		public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
	}

	public static class SceneManager
	{
		public static event Action<Scene, Scene> activeSceneChanged;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		private sealed class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation operation;
			public int frames;
		}
		private static readonly List<PendingLoad> pending = new List<PendingLoad>();

		internal static void ClearEvents()
		{
			activeSceneChanged = null;
			sceneLoaded = null;
			pending.Clear();
		}

		public static int sceneCount => Engine.loadedScenes.Count;
		public static Scene GetActiveScene() => Engine.activeScene;
		public static Scene GetSceneByName(string name) => Engine.loadedScenes.FirstOrDefault(s => s.name == name);
		public static Scene GetSceneAt(int index) => Engine.loadedScenes[index];

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			Scene old = Engine.activeScene;
			Engine.activeScene = scene;
			if (old != scene) RaiseActiveSceneChanged(old, scene);
			return true;
		}

		internal static void RaiseActiveSceneChanged(Scene from, Scene to) => activeSceneChanged?.Invoke(from, to);

		// A load asked for during a frame happens once that frame ends, as in the player.
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!Engine.HasScene(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (Engine.inFrame) pending.Add(new PendingLoad { name = sceneName, mode = mode });
			else Load(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		/// <summary>
		/// Unlike LoadScene above and unlike Unity, which logs an error and returns null for a
		/// scene not in the build, no check of the name is made here.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			pending.Add(new PendingLoad { name = sceneName, mode = mode, operation = op });
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Scene scene = GetSceneByName(sceneName);
			Engine.AtEndOfFrame(() =>
			{
				if (scene.IsValid()) Engine.UnloadScene(scene);
				op.progress = 1f;
				op.isDone = true;
			});
			return op;
		}

		private static void Load(string name, LoadSceneMode mode)
		{
			Scene scene = Engine.BuildScene(name, mode == LoadSceneMode.Additive);
			sceneLoaded?.Invoke(scene, mode);
		}

		// Called after each frame: plain loads happen now; an async load climbs to 0.9 over a few
		// frames, and then, when activation is allowed, loads.
		internal static void StepLoads()
		{
			foreach (PendingLoad p in pending.ToArray())
			{
				if (p.operation == null)
				{
					pending.Remove(p);
					Load(p.name, p.mode);
					continue;
				}
				p.frames++;
				// Progress is faked in fixed steps of 0.15 per call (0.15, 0.3, … 0.75, then 0.9
				// on the sixth call), whereas Unity reports the actual loading progress.
				p.operation.progress = Mathf.Min(0.9f, p.frames * 0.15f);
				if (p.operation.progress >= 0.9f && p.operation.allowSceneActivation)
				{
					pending.Remove(p);
					Load(p.name, p.mode);
					p.operation.progress = 1f;
					p.operation.isDone = true;
				}
			}
		}
	}
}
