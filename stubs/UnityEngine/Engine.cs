// The stand-in engine's runtime, the one part with no Unity counterpart: it keeps the live objects
// and scenes, calls the Unity messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate,
// OnDisable, OnDestroy) as the player does, runs coroutines and Invoke timers, and steps frames
// of a fixed length. The host and the tests drive it: RegisterScene, LoadFirstScene, Frame, Run,
// Reset (input is set through Input's own entry points).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Game time advances by exactly this amount each frame, however long the frame really
		/// took, unlike the player. So Run(1f) steps 30 frames unless a quit is requested first.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		// Scripts that must run before the rest, as the project's script execution order said.
		public static readonly List<Type> ExecutionOrder = new List<Type>();
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Animator> animators = new List<Animator>();
		private static readonly List<Component> pendingAwake = new List<Component>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeTimer> timers = new List<InvokeTimer>();
		private static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<Scene> loadedScenes = new List<Scene>();
		private static readonly List<Action> endOfFrame = new List<Action>();
		private static int deferDepth;
		private static int nextSceneHandle = 2;
		private static float fixedAccumulator;
		internal static Scene activeScene;
		internal static Scene buildingScene;
		internal static readonly Scene DontDestroyScene = new Scene(1, "DontDestroyOnLoad");

		internal static Scene SceneForNewObjects => buildingScene.IsValid() ? buildingScene : activeScene;

		public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

		// Marks a hierarchy built in code as a prefab: an asset outside every scene, never awake.
		public static T Prefab<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.SetSceneRecursive(default(Scene));
			return obj;
		}

		// Clears every object, scene, timer, key and saved-data cache, as a fresh start of the player.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			byType.Clear();
			animators.Clear();
			pendingAwake.Clear();
			coroutines.Clear();
			timers.Clear();
			delayedDestroys.Clear();
			destroyQueue.Clear();
			sceneBuilders.Clear();
			loadedScenes.Clear();
			endOfFrame.Clear();
			Exceptions.Clear();
			ExecutionOrder.Clear();
			deferDepth = 0;
			fixedAccumulator = 0f;
			activeScene = default(Scene);
			buildingScene = default(Scene);
			Time.ResetClock();
			Input.ResetState();
			// The player seeds Random differently on each start; this fixed seed makes every run
			// after Reset draw the same sequence.
			Random.InitState(1);
			PlayerPrefs.Reload();
			Physics.ResetState();
			SceneManager.ClearEvents();
			Application.quitRequested = false;
		}

		// A message to every active script, as the player sends OnApplicationPause to all.
		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, message, arg);
		}

		public static void LoadFirstScene(string name) => SceneManager.LoadScene(name);

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f && !Application.quitRequested; t += FrameTime) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			Time.BeginFrame(FrameTime);
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				RunStarts();
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				if (Physics.autoSimulation) Physics.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}
			RunStarts();
			Broadcast("Update");
			StepCoroutines(false);
			StepTimers();
			foreach (Animator a in animators.ToArray())
				if (a.isActiveAndEnabled) a.Tick(Time.deltaTime);
			RunStarts();
			Broadcast("LateUpdate");
			StepCoroutines(true);
			foreach (Action a in endOfFrame.ToArray()) a();
			endOfFrame.Clear();
			for (int i = delayedDestroys.Count - 1; i >= 0; i--)
				if (delayedDestroys[i].Key <= Time.time)
				{
					destroyQueue.Add(delayedDestroys[i].Value);
					delayedDestroys.RemoveAt(i);
				}
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
			inFrame = false;
			SceneManager.StepLoads();
		}
		internal static bool inFrame;

		// ---- registration and messages -------------------------------------------------------

		internal static void Register(GameObject go) => objects.Add(go);

		internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && g.sceneValue.IsValid());

		// Every component by its exact type, so that finding objects and physics queries need not
		// walk the whole scene.
		private static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();

		internal static void Track(Component c)
		{
			if (!byType.TryGetValue(c.GetType(), out List<Component> list)) byType[c.GetType()] = list = new List<Component>();
			list.Add(c);
		}

		internal static IEnumerable<Component> LiveComponents(Type type) =>
			byType.Where(kv => type.IsAssignableFrom(kv.Key)).SelectMany(kv => kv.Value)
				.Where(c => !c.destroyed && c.gameObject.activeInHierarchy);

		/// <summary>
		/// Only orders ahead of the default are modelled. A listed type ranks below zero by its
		/// place in ExecutionOrder (with three types: -3, -2, -1), and every other script ranks 0.
		/// Unity's settings also let a script run after the default.
		/// </summary>
		private static int Order(Component c)
		{
			for (int i = 0; i < ExecutionOrder.Count; i++)
				if (ExecutionOrder[i].IsInstanceOfType(c)) return i - ExecutionOrder.Count;
			return 0;
		}

		internal static void ComponentAdded(Component c)
		{
			Track(c);
			if (c is Animator a) animators.Add(a);
			if (c is MonoBehaviour mb)
			{
				int order = Order(mb), i = behaviours.Count;
				while (i > 0 && Order(behaviours[i - 1]) > order) i--;
				behaviours.Insert(i, mb);
			}
			if (deferDepth > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}

		private sealed class Deferral : IDisposable
		{
			public void Dispose()
			{
				if (--deferDepth > 0) return;
				List<Component> pending = pendingAwake.OrderBy(Order).ToList();
				pendingAwake.Clear();
				foreach (Component c in pending)
					if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
			}
		}
		internal static IDisposable DeferAwake()
		{
			deferDepth++;
			return new Deferral();
		}

		private static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (c is ParticleSystem ps && !c.destroyed) ps.Woken();
			if (c is Behaviour b && b.enabledValue && !c.enableSent && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				c.enableSent = true;
				Send(c, "OnEnable");
				if (c is Animator animator) animator.Enabled();
			}
		}

		private static void Sleep(Component c)
		{
			if (c.enableSent)
			{
				c.enableSent = false;
				Send(c, "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				if (nowActive)
				{
					if (deferDepth > 0 && !c.awoken) pendingAwake.Add(c);
					else Wake(c);
				}
				else
				{
					Sleep(c);
					if (c is MonoBehaviour mb) StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfValue && !child.destroyed) ActiveChanged(child.gameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabledValue) Wake(b);
			else Sleep(b);
		}

		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			// The search takes the first class up the chain that declares a method of that name
			// with at most one parameter, preferring the one with none. So a message with a
			// parameter where Unity expects none, such as Update(int), is still called here with
			// the given or a null argument, whereas Unity refuses to call it.
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		// Calls a message by name, private or public, as Unity does; a coroutine message starts.
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}
		private static void Send(Component c, string name) { if (c is MonoBehaviour) Call(c, name); }

		/// <summary>
		/// The player only logs an exception thrown by a script and carries on with the next
		/// script; this does the same but also keeps the exception in Exceptions until Reset.
		/// </summary>
		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Call(mb, "Start");
				}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, message);
		}

		// ---- destruction ---------------------------------------------------------------------

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (t > 0f) delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else if (inFrame) destroyQueue.Add(obj);
			else DestroyNow(obj);
		}

		/// <summary>
		/// Destroying a Transform here takes its whole GameObject with it, whereas Unity refuses to
		/// destroy a Transform and logs an error.
		/// </summary>
		public static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.transform.parentValue?.children.Remove(go.transform);
				go.transform.parentValue = null;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Sleep(c);
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
			byType[c.GetType()].Remove(c);
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				CancelInvoke(mb, null);
				behaviours.Remove(mb);
			}
			if (c is Collider col) Physics.Forget(col);
			if (c is Animator a) animators.Remove(a);
		}

		// ---- scenes ----------------------------------------------------------------------------

		internal static bool HasScene(string name) => sceneBuilders.ContainsKey(name);

		internal static Scene BuildScene(string name, bool additive)
		{
			Scene old = activeScene;
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (go.sceneValue.IsValid() && go.sceneValue != DontDestroyScene && go.transform.parent == null) DestroyNow(go);
				loadedScenes.Clear();
			}
			Scene scene = new Scene(nextSceneHandle++, name);
			loadedScenes.Add(scene);
			if (!additive) activeScene = scene;
			Scene outer = buildingScene;
			buildingScene = scene;
			using (DeferAwake())
			{
				try { sceneBuilders[name](); }
				finally { buildingScene = outer; }
			}
			if (!additive) SceneManager.RaiseActiveSceneChanged(old, scene);
			return scene;
		}

		internal static void UnloadScene(Scene scene)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.sceneValue == scene && go.transform.parent == null) DestroyNow(go);
			loadedScenes.Remove(scene);
			if (activeScene == scene && loadedScenes.Count > 0) SceneManager.SetActiveScene(loadedScenes[0]);
		}

		internal static void AtEndOfFrame(Action a) => endOfFrame.Add(a);

		// ---- coroutines and timers -------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					Finish(co);
					return;
				}
			}
			catch (Exception e)
			{
				Report(e);
				Finish(co);
				return;
			}
			object wait = co.routine.Current;
			co.readyFrame = Time.frameCount + 1;
			co.endOfFrame = wait is WaitForEndOfFrame;
			if (wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
			else if (wait is IEnumerator nested && !(wait is CustomYieldInstruction)) wait = StartCoroutine(co.owner, nested);
			co.wait = wait;
		}

		private static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		private static bool Ready(Coroutine co, bool endOfFramePhase)
		{
			if (co.endOfFrame != endOfFramePhase) return false;
			switch (co.wait)
			{
				case null: return Time.frameCount >= co.readyFrame;
				case WaitForEndOfFrame _: return true;
				case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
				case Coroutine inner: return inner.done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction custom: return !custom.keepWaiting;
				default: return Time.frameCount >= co.readyFrame;
			}
		}

		private static void StepCoroutines(bool endOfFramePhase)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && Ready(co, endOfFramePhase)) Step(co);
		}

		internal static void StopCoroutine(Coroutine co)
		{
			if (co != null) Finish(co);
		}
		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && c.routine == routine).ToArray()) Finish(co);
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) Finish(co);
		}

		private sealed class InvokeTimer
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
			timers.Add(new InvokeTimer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (method == null || t.method == method));
		internal static bool IsInvoking(MonoBehaviour owner, string method) =>
			timers.Any(t => ReferenceEquals(t.owner, owner) && t.method == method);

		private static void StepTimers()
		{
			foreach (InvokeTimer t in timers.ToArray())
			{
				if (t.at > Time.time + 1e-5f || !timers.Contains(t)) continue;
				if (t.repeat > 0f) t.at += t.repeat;
				else timers.Remove(t);
				if (!t.owner.destroyed && t.owner.gameObject.activeInHierarchy) Call(t.owner, t.method);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int readyFrame;
		internal float resumeAt;
		internal bool endOfFrame, done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
