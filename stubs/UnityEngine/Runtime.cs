// Stand-in for UnityEngine's runtime services: Time (a fixed frame length times timeScale), Input
// (keys, mouse and touches set by the host), Debug (to standard output), Application, Screen,
// PlayerPrefs (kept in a file under persistentDataPath), Resources (files in Resources/ beside
// the build output) and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Equals unscaledTime in this stub, so it advances only by the frame lengths the host
		/// passes to BeginFrame, whereas Unity measures real wall-clock time since startup.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void ResetClock()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void BeginFrame(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			unscaledTime += frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None, A, D, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Return,
		LeftShift, RightShift, LeftControl, RightControl, LeftCommand, RightCommand, Mouse0
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		private static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => mouseHeld[button];
		public static bool GetMouseButtonDown(int button) => mouseDown[button];
		public static bool GetMouseButtonUp(int button) => mouseUp[button];

		// The host's and the tests' side: a key or button pressed or released before the next frame.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}
		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			touches.Clear();
			if (phase != TouchPhase.Canceled) touches.Add(new Touch { position = position, phase = phase });
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			Array.Clear(mouseDown, 0, 3);
			Array.Clear(mouseUp, 0, 3);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				if (t.phase == TouchPhase.Ended) { touches.RemoveAt(i--); continue; }
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}

		internal static void ResetState()
		{
			held.Clear();
			EndFrame();
			Array.Clear(mouseHeld, 0, 3);
			touches.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		public static bool Quiet;
		private static void Write(string level, object message)
		{
			if (!Quiet) Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) => Write("", message);
		/// <summary>
		/// The context object is ignored here; Unity uses it to highlight the object in the editor
		/// when the message is selected.
		/// </summary>
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogException(Exception e) => Write("Exception: ", e);
		/// <summary>
		/// These overloads and the DrawLine ones do nothing in this stub, whereas Unity draws the
		/// line in the Scene view (and in the Game view when gizmos are shown).
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WebGLPlayer, LinuxPlayer }

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		public static string version { get; set; } = "1.0";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always Android and never the editor in this stub, whereas Unity reports the platform the
		/// player actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool quitRequested { get; internal set; }
		/// <summary>
		/// This only logs and sets quitRequested for the host to read, whereas Unity shuts the
		/// player down (and ignores the call in the editor).
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quitRequested = true;
		}
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;
		private static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (KeyValuePair<string, object> kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File)))
						values[kv.Key] = kv.Value is long l ? (object)(int)l : kv.Value is double d ? (object)(float)d : kv.Value;
				return values;
			}
		}

		// Forget the cached values, so that the next read comes from the file again.
		internal static void Reload() => values = null;

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		private static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}
		// Written on every change, as the player writes on quit or pause; a crash loses nothing.
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Values.ToDictionary(kv => kv.Key, kv => kv.Value is float f ? (object)(double)f : kv.Value)));
		}
	}

	public class TextAsset : Object
	{
		private readonly string content;
		public TextAsset(string text) { content = text; }
		public string text => content;
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
	}

	public static class Resources
	{
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Object Load(string path) => Load(path, typeof(TextAsset));
		public static Object Load(string path, Type type)
		{
			string folder = Path.GetDirectoryName(Path.Combine(Folder, path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Only a TextAsset, made from the first file whose name matches, can come back here,
			// so a request for any other asset type gives null; Unity loads assets of any type
			// from Resources.
			if (file == null || !typeof(TextAsset).IsAssignableFrom(type) && type != typeof(Object)) return null;
			return new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
