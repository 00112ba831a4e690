// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle), used by debug
// overlays: nothing is drawn and no button is ever clicked.
namespace UnityEngine
{
	public class GUIStyle { }

	public class Event
	{
		public Vector2 mousePosition;
		public static Event current { get; } = new Event();
	}
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) => false;
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() => new Rect(0f, 0f, 1f, 1f);
	}
}
