// Stand-in for UnityEngine's rendering, audio and animation components. Nothing is drawn or
// heard: renderers, materials, textures, sprites, meshes, lights and audio keep their data;
// cameras do their projection math; particle systems are "alive" for their duration after Play;
// Animator records its state and triggers and fires the clip events a scene builder gives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new Shader, even for an unknown name; Unity's Shader.Find returns null
		/// then.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
		public int width { get; protected set; } = 2;
		public int height { get; protected set; } = 2;
	}

	public class Texture2D : Texture
	{
		private byte[] data = new byte[0];
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		// Keeps the bytes and reads a PNG's size from its header.
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			// JPG data fails here, though Unity's LoadImage decodes JPG too; the bytes are kept
			// even when false is returned.
			if (bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return false;
			width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
			height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			return true;
		}
		/// <summary>
		/// Gives back the bytes last passed to LoadImage rather than the pixels encoded as Unity
		/// does, so SetPixels32 never reaches it.
		/// </summary>
		public byte[] EncodeToPNG() => data;
		public void Apply() { }
		private Color32[] pixels;
		public Color32[] GetPixels32() => pixels ?? (pixels = new Color32[width * height]);
		public void SetPixels32(Color32[] colors) => pixels = colors;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public void Release() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect = new Rect(0, 0, 100, 100);
		public float pixelsPerUnit = 100f;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
		/// <summary>
		/// The pivot is ignored, so the bounds stay centred on the origin; Unity shifts them by the
		/// pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public Color color = Color.white;
		public Material() { }
		/// <summary>
		/// Textures and offsets are not copied, unlike Unity's copy constructor.
		/// </summary>
		public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
		public Material(Shader shader) { this.shader = shader; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string name, Texture value) => textures[name] = value;
		public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
		/// <summary>
		/// SetFloat keeps nothing and SetColor keeps only "_Color", while Unity stores every named
		/// property.
		/// </summary>
		public void SetFloat(string name, float value) { }
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) return;
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		private bool ownMaterial;
		// As in the player, reading material gives this renderer its own copy first.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		/// <summary>
		/// Gives sharedMaterials itself; Unity's getter first makes copies for this renderer.
		/// </summary>
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		/// <summary>
		/// A box from position and lossyScale, not the mesh bounds Unity gives; isVisible ignores
		/// cameras too, unlike Unity.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Starts orthographic, whereas Unity's new cameras are perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public RenderTexture targetTexture;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		private float HalfHeight(float depth) => orthographic ? orthographicSize : depth * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformDirection(p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
	}

	public static class GeometryUtility
	{
		// The six planes of the camera's view volume, normals pointing inwards.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 near = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, camera.nearClipPlane));
			Vector3 far = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, camera.farClipPlane));
			Vector3 bl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, camera.farClipPlane));
			Vector3 tr = camera.ViewportToWorldPoint(new Vector3(1f, 1f, camera.farClipPlane));
			Vector3 blNear = camera.ViewportToWorldPoint(new Vector3(0f, 0f, camera.nearClipPlane));
			Vector3 trNear = camera.ViewportToWorldPoint(new Vector3(1f, 1f, camera.nearClipPlane));
			bool o = camera.orthographic;
			Vector3 leftNormal = o ? t.right : Vector3.Cross(t.up, bl - blNear).normalized;
			Vector3 rightNormal = o ? -t.right : Vector3.Cross(tr - trNear, t.up).normalized;
			Vector3 bottomNormal = o ? t.up : Vector3.Cross(bl - blNear, t.right).normalized;
			Vector3 topNormal = o ? -t.up : Vector3.Cross(t.right, tr - trNear).normalized;
			return new[]
			{
				new Plane(leftNormal, blNear), new Plane(rightNormal, trNear),
				new Plane(bottomNormal, blNear), new Plane(topNormal, trNear),
				new Plane(t.forward, near), new Plane(-t.forward, far)
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 e = bounds.extents;
				float r = e.x * Mathf.Abs(p.normal.x) + e.y * Mathf.Abs(p.normal.y) + e.z * Mathf.Abs(p.normal.z);
				if (p.GetDistanceToPoint(bounds.center) + r < 0f) return false;
			}
			return true;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		private float endTime = -1f;
		public bool isPlaying => Time.time < endTime;
		public void Play() => endTime = loop ? float.PositiveInfinity : Time.time + (clip != null ? clip.length : 0f);
		public void Stop() => endTime = -1f;
		/// <summary>
		/// Acts as Stop; Unity's Pause keeps the position for UnPause.
		/// </summary>
		public void Pause() => endTime = -1f;
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem system;
			public float duration => system.duration;
			public bool loop { get { return system.looping; } set { system.looping = value; } }
		}
		public float duration = 1f;
		public bool looping;
		public bool playOnAwake = true;
		private float startTime = float.NegativeInfinity;
		private bool stopped;
		public MainModule main => new MainModule { system = this };
		public bool isPlaying => !stopped && (looping || Time.time < startTime + duration);
		public void Play() { startTime = Time.time; stopped = false; }
		public void Play(bool withChildren) => Play();
		public void Stop() => stopped = true;
		public void Stop(bool withChildren) => Stop();
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		/// <summary>
		/// Starts the system playing; Unity's Emit spawns particles without playing it.
		/// </summary>
		public void Emit(int count) => Play();
		/// <summary>
		/// False right after Stop, whereas in Unity the system stays alive while emitted particles
		/// remain.
		/// </summary>
		public bool IsAlive() => isPlaying;
		public bool IsAlive(bool withChildren) => isPlaying;
		// Plays from the moment its object is woken, as playOnAwake does.
		internal void Woken() { if (playOnAwake) Play(); }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	// An animation clip reduced to its length and its events.
	public class AnimationClip : Object
	{
		public float length = 1f;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time, length;
		public bool IsName(string name) => state == name;
		public float normalizedTime => length > 0f ? time / length : 1f;
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		// The clips a scene builder gives this animator: the state (or trigger) name that starts
		// each one; the clip under "" plays when the animator is enabled.
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		public RuntimeAnimatorController runtimeAnimatorController;
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> triggers = new List<string>();
		private AnimationClip playing;
		private float clipTime;
		public string state { get; private set; } = "";

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			// The state starts at once and the trigger stays listed until ResetTrigger; Unity
			// consumes a trigger through a transition on a later update.
			Begin(name);
		}
		public void ResetTrigger(string name) => triggers.Remove(name);
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
		public void Play(string stateName) => Begin(stateName);
		public void Play(string stateName, int layer) => Begin(stateName);
		public void Rebind() => Begin("");
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo { state = state, time = clipTime, length = playing?.length ?? 0f };

		private void Begin(string name)
		{
			state = name;
			clips.TryGetValue(name, out playing);
			clipTime = 0f;
		}

		internal void Enabled()
		{
			if (clips.ContainsKey("") && (playing == null || state == "")) Begin("");
		}

		// Advanced by the engine each frame while enabled: fires the events the clip passes.
		internal void Tick(float dt)
		{
			if (playing == null) return;
			float from = clipTime;
			clipTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt) * speed;
			AnimationClip clip = playing;
			foreach (AnimationEvent e in clip.events.ToArray())
				if (e.time >= from && e.time < clipTime || from == 0f && e.time == 0f)
				{
					gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
					if (playing != clip) return;
				}
			if (clipTime >= clip.length) playing = null;
		}
	}

	public class Canvas : Behaviour { }
	public class CanvasGroup : Component { public float alpha = 1f; public bool interactable = true; }
}
