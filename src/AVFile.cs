/*
 * Keeps written text in a static in-memory dictionary keyed by path, so WriteAllText and
 * ReadAllText work without touching disk; reads fall back to a Resources TextAsset, and Exists
 * sees only written entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class AVFile
{
    // Mocking a file system so we can write / read on WebGL
    //-----------------------------------------------------------------------
    static Dictionary<string, string> m_FakeFileIO = new Dictionary<string, string>();

    public static void WriteAllText(string path, string contents) {
        if (m_FakeFileIO.ContainsKey(path)) {
            m_FakeFileIO[path] = contents;
        } else {
            m_FakeFileIO.Add(path, contents);
        }
    }

    /// <summary>
    /// Written text wins over a Resources asset with the same path; returns null when neither
    /// exists.
    /// </summary>
    public static string ReadAllText(string path) {
        if (m_FakeFileIO.ContainsKey(path)) {
            return m_FakeFileIO[path];
        }
        TextAsset _file = Resources.Load(path) as TextAsset;
        if (_file == null) {
            return null;
        }
        Debug.Log(_file.text);
        return _file.text;
    }

    public static bool Exists(string path) {
        return m_FakeFileIO.ContainsKey(path);
    }
}
