/*
 * Static helpers for in-game GUI and scene data: modifier-key checks, click detection on the last
 * layout control, outlined and shadowed labels, mesh collider setup, collider bounds and triangle
 * counting. The nested JSONParsing class reads typed values from SimpleJSON nodes with fallbacks
 * and appends key/value pairs to a StringBuilder. Callers such as PropPiece and TilePrefab write
 * the braces and commas between pairs themselves. Vectors are written as one quoted string of
 * three two-decimal numbers and read back through JSONToVec3.
 */
using System;
using System.Globalization;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class REUtility
{
    public static int DrawCalls = 0;

    public static bool CommandControlHeld()
    {
        // The Command or Control key on either side counts.
        return Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
    }

    public static bool ShiftHeld()
    {
        return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    }

    /// <summary>
    /// Must be called during OnGUI right after the control, since it reads the last layout rect and
    /// the current event. Buttons 0 to 2 are checked separately, so act runs once for each of those
    /// buttons pressed this frame.
    /// </summary>
    public static void CheckLastGUIObjectMouseDown(Action act)
    {
        if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
        {
            for (int i = 0; i < 3; i++)
            {
                if (Input.GetMouseButtonDown(i))
                {
                    if (act != null) act();
                }
            }
        }
    }

    public static void Label(string text, params GUILayoutOption[] options)
    {
        // The layout call draws the text and reserves the rect. Four black copies shifted one
        // pixel diagonally follow, then the text again in the original colour on top, which gives
        // a one-pixel outline.
        GUILayout.Label(text, options);
        Color color = GUI.color;
        GUI.color = Color.black;
        Rect lastRect = GUILayoutUtility.GetLastRect();
        GUI.Label(Add(lastRect, new Vector2(1f, 1f)), text);
        GUI.Label(Add(lastRect, new Vector2(-1f, -1f)), text);
        GUI.Label(Add(lastRect, new Vector2(-1f, 1f)), text);
        GUI.Label(Add(lastRect, new Vector2(1f, -1f)), text);
        GUI.color = color;
        GUI.Label(lastRect, text);
    }

    /// <summary>
    /// Moves the rect's center by offset and keeps its size; for example, (0,0,10,10) plus (1,1)
    /// gives (1,1,10,10).
    /// </summary>
    public static Rect Add(Rect src, Vector2 offset)
    {
        Rect result = new Rect(src);
        result.center += offset;
        return result;
    }

    /// <summary>
    /// Drop shadow: the layout call draws a black copy in place, then the styled text is redrawn
    /// one pixel up and to the left.
    /// </summary>
    public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
    {
        Color color = GUI.color;
        GUI.color = Color.black;
        GUILayout.Label(text, style, options);
        GUI.color = color;
        Rect lastRect = GUILayoutUtility.GetLastRect();
        lastRect.center -= new Vector2(1f, 1f);
        GUI.Label(lastRect, text, style);
    }

    /// <summary>
    /// Adds a MeshCollider using the filter's mesh to each child object that lacks one; objects
    /// that already have one are left as they are. Any exception is logged and swallowed, and
    /// colliders added before it stay in place.
    /// </summary>
    public static void ApplyMeshCollidersToGameObject(GameObject go)
    {
        try
        {
            MeshFilter[] meshFilters = go.GetComponentsInChildren<MeshFilter>();
            if (meshFilters != null)
            {
                for (int i = 0; i < meshFilters.Length; i++)
                {
                    MeshFilter meshFilter = meshFilters[i];
                    Collider collider = meshFilter.gameObject.GetComponent<MeshCollider>();

                    if (collider == null)
                    {
                        MeshCollider meshCollider = meshFilter.gameObject.AddComponent<MeshCollider>();
                        meshCollider.sharedMesh = meshFilter.mesh;
                        collider = meshCollider;
                    }
                }
            }
        }
        catch (NullReferenceException e)
        {
            AVDebug.Log("NullRef: ApplyMeshCollidersToGameObject");
            
        }
        catch (Exception e)
        {
            AVDebug.Log("Exception: ApplyMeshCollidersToGameObject");
        }
    }

    /// <summary>
    /// Returns the world-space box enclosing every child collider: the first collider seeds min and
    /// max, and later ones widen them. For example, boxes (0,0,0)-(1,1,1) and (-2,0,0)-(0,3,0) give
    /// (-2,0,0)-(1,3,1). With no colliders, both stay zero.
    /// </summary>
    public static void CalculateColliderBounds(GameObject go, out Vector3 minBounds, out Vector3 maxBounds)
    {
        minBounds = Vector3.zero;
        maxBounds = Vector3.zero;

        Collider[] colliders = go.GetComponentsInChildren<Collider>();

        if (colliders != null)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                Collider collider = colliders[i];
                minBounds = i == 0 ? collider.bounds.min : Vector3.Min(minBounds, collider.bounds.min);
                maxBounds = i == 0 ? collider.bounds.max : Vector3.Max(maxBounds, collider.bounds.max);
            }
        }
    }

    public static int CalculateObjectTriangleCount(GameObject go)
    {
        int triangleCount = 0;
        MeshFilter[] meshFilters = go.GetComponentsInChildren<MeshFilter>();
        if (meshFilters != null)
        {
            for (int i = 0; i < meshFilters.Length; i++)
            {
                MeshFilter meshFilter = meshFilters[i];
                // Each triangle takes three indices, so 36 indices count as 12 triangles.
                triangleCount += meshFilter.mesh.triangles.Length / 3;
            }
        }
        return triangleCount;
    }

    public static class JSONParsing
    {
        /// <summary>
        /// Returns defaultValue when the node or the key lookup is null; otherwise SimpleJSON
        /// converts the value. The int, float and Vector3 overloads below follow the same pattern.
        /// </summary>
        public static bool SafeParse(JSONNode node, string key, bool defaultValue)
        {
            if (node != null && node[key] != null)
            {
                return node[key].AsBool;
            }
            return defaultValue;
        }

        public static int SafeParse(JSONNode node, string key, int defaultValue)
        {
            if (node != null && node[key] != null)
            {
                return node[key].AsInt;
            }
            return defaultValue;
        }

        public static float SafeParse(JSONNode node, string key, float defaultValue)
        {
            if (node != null && node[key] != null)
            {
                return node[key].AsFloat;
            }
            return defaultValue;
        }

        public static Vector3 SafeParse(JSONNode node, string key, Vector3 defaultValue)
        {
            if (node != null && node[key] != null)
            {
                return JSONToVec3(node[key].Value);
            }
            return defaultValue;
        }

        public static void AppendKeyValueJSONPair(string key, string value, StringBuilder builder)
        {
            builder.Append("\"");
            builder.Append(key);
            builder.Append("\":\"");
            // Backslashes are doubled before quotes are escaped, because the other order would
            // double the backslashes just added. For example, a"b\c becomes a\"b\\c.
            builder.Append(value.Replace("\\", "\\\\").Replace("\"", "\\\""));
            builder.Append("\"");
        }

        public static void AppendKeyValueJSONPair(string key, int value, StringBuilder builder)
        {
            builder.Append("\"");
            builder.Append(key);
            builder.Append("\":");
            // Numbers are written unquoted.
            builder.Append(value);
        }

        public static void AppendKeyValueJSONPair(string key, float value, StringBuilder builder)
        {
            builder.Append("\"");
            builder.Append(key);
            builder.Append("\":");
            // Invariant culture keeps the decimal point as '.', so 2.5 never becomes 2,5 and
            // splits the surrounding comma-separated pairs.
            builder.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public static void AppendKeyValueJSONPair(string key, Vector3 value, StringBuilder builder)
        {
            builder.Append("\"");
            builder.Append(key);
            builder.Append("\":");
            builder.Append(Vec3ToJSON(value));
        }

        public static void AppendKeyValueJSONPair(string key, bool value, StringBuilder builder)
        {
            builder.Append("\"");
            builder.Append(key);
            builder.Append("\":\"");
            // The value is quoted and written by bool.ToString, so the output is the string True
            // or False, not a JSON boolean.
            builder.Append(value);
            builder.Append("\"");
        }

        public static string Vec3ToJSON(Vector3 vec)
        {
            // For example, (1.234, -5, 0.5) becomes "1.23,-5.00,0.50" with quotes; keeping two
            // decimals means values are rounded on the way out.
            return "\"" + vec.x.ToString("F2", CultureInfo.InvariantCulture) + "," + vec.y.ToString("F2", CultureInfo.InvariantCulture) + "," + vec.z.ToString("F2", CultureInfo.InvariantCulture) + "\"";
        }

        public static Vector3 JSONToVec3(string jsonString)
        {
            // Expects three comma-separated invariant-culture numbers, which is the form
            // Vec3ToJSON writes, without its quotes.
            string[] parts = jsonString.Split(new char[]
            {
                ','
            });
            return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
        }
    }
}
