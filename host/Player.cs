// The typed commands of the host (wait, press, down/up, key/release, app pause/resume, screen),
// turned into the input and frames of the stand-in engine. The tests drive the game through it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
	private static List<(FieldInfo field, object value)> initialStatics;

	// A fresh engine with the game's scenes registered and the first one loaded. A start in the
	// same process first puts the scripts' and plug-ins' static fields back to their first values,
	// as a new process of the player would have them.
	public static Player Start(string dataFolder, bool amazon = false, string firstScene = "LoadingScene")
	{
		if (initialStatics == null)
			initialStatics = new[] { typeof(GameData).Assembly, typeof(Engine).Assembly }
				.SelectMany(a => a.GetTypes())
				.Where(t => !t.IsGenericTypeDefinition && (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine") && t.Namespace != "TMPro" || t.Namespace == "UnityEngine.Advertisements"))
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly)
				.Select(f => (f, f.GetValue(null))).ToList();
		else
			foreach ((FieldInfo field, object value) in initialStatics) field.SetValue(null, value);
		Engine.Reset();
		Application.persistentDataPath = dataFolder;
		Scenes.Register(amazon);
		Engine.LoadFirstScene(firstScene);
		return new Player();
	}

	public string Execute(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return "ok";
			case "press":
				return Press(arg);
			case "down":
			case "up":
				return Pointer(arg, words[0] == "down");
			case "key":
			case "release":
				if (!Enum.TryParse(arg, out KeyCode key)) return "no such key: " + arg;
				Input.SetKey(key, words[0] == "key");
				Engine.Frame();
				return "ok";
			case "app":
				Engine.SendToAll("OnApplicationPause", arg == "pause");
				return "ok";
			case "screen":
				return Screen();
			default:
				return "unknown command: " + words[0];
		}
	}

	private static IEnumerable<T> Active<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

	public string Press(string name)
	{
		Button button = Active<Button>().FirstOrDefault(b => b.name == name && b.isActiveAndEnabled && b.interactable);
		if (button == null) return "no active button " + name;
		button.onClick.Invoke();
		Engine.Frame();
		return "ok";
	}

	// Pointer down or up on a named object's event triggers; with no name, the mouse (a tap or a
	// hold on the screen, at its centre, or at "X Y", fractions of its width and height from its
	// bottom left).
	public string Pointer(string name, bool down)
	{
		string[] at = (name ?? "0.5 0.5").Split(' ');
		if (at.Length == 2 && float.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
			&& float.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
		{
			Input.mousePosition = new Vector3(UnityEngine.Screen.width * x, UnityEngine.Screen.height * y, 0f);
			Input.SetMouseButton(0, down);
			Input.SetTouch(Input.mousePosition, down ? TouchPhase.Began : TouchPhase.Ended);
			Engine.Frame();
			return "ok";
		}
		EventTrigger trigger = Active<EventTrigger>().FirstOrDefault(t => t.name == name && t.isActiveAndEnabled);
		if (trigger == null) return "no active pointer target " + name;
		EventTriggerType type = down ? EventTriggerType.PointerDown : EventTriggerType.PointerUp;
		foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type))
			entry.callback.Invoke(new PointerEventData());
		Engine.Frame();
		return "ok";
	}

	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		Scene active = SceneManager.GetActiveScene();
		sb.Append("scenes:");
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			Scene s = SceneManager.GetSceneAt(i);
			sb.Append(' ').Append(s.name).Append(s == active ? "*" : "");
		}
		sb.AppendLine();
		foreach (Component c in Active<Component>().Where(c => c is Text || c is TMP_Text))
		{
			if (!((Behaviour)c).enabled) continue;
			string text = c is Text t ? t.text : ((TMP_Text)c).text;
			if (!string.IsNullOrEmpty(text)) sb.Append("text ").Append(c.name).Append(": ").AppendLine(text.Replace("\n", " | "));
		}
		foreach (Button b in Active<Button>().Where(b => b.enabled))
			sb.Append("button ").Append(b.name).AppendLine(b.interactable ? "" : " (not interactable)");
		foreach (EventTrigger t in Active<EventTrigger>().Where(t => t.enabled))
			sb.Append("pointer ").AppendLine(t.name);
		// The arrows on the screen's edge that point the way to a portal, and the way the monster
		// faces, as bearings on the screen (0 up, 90 right).
		Image[] arrows = Active<Image>().Where(i => i.enabled && i.name == "PortalArrow").ToArray();
		foreach (Image arrow in arrows)
			sb.Append("arrow ").Append(arrow.transform.parent.name).Append(": ").AppendLine(Bearing(arrow.rectTransform.anchoredPosition.x, arrow.rectTransform.anchoredPosition.y));
		PlayerController monster = UnityEngine.Object.FindObjectOfType<PlayerController>();
		if (arrows.Length > 0 && monster != null)
		{
			Vector3 facing = monster.GetControllerTransform().forward;
			sb.Append("monster facing: ").AppendLine(Bearing(facing.x, facing.z));
		}
		return sb.ToString().TrimEnd();
	}

	private static string Bearing(float x, float y) =>
		((int)Math.Round(Math.Atan2(x, y) * 180 / Math.PI + 360) % 360).ToString(CultureInfo.InvariantCulture);
}
