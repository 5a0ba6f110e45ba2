// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value settings kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
  public static class PlayerPrefs
  {
    static readonly object sync = new object ();
    static Dictionary<string, object> values;

    /// <summary>
    /// Prefs live in a tab-separated text file under persistentDataPath in this stub, while Unity
    /// keeps them in platform stores such as the Windows registry or a macOS plist.
    /// </summary>
    static string FilePath
    {
      get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); }
    }

    static Dictionary<string, object> Values
    {
      get
      {
        if (values == null)
        {
          values = new Dictionary<string, object> ();
          if (File.Exists (FilePath))
            foreach (string line in File.ReadAllLines (FilePath))
            {
              string[] p = line.Split ('\t');
              if (p.Length != 3)
                continue;
              string key = Uri.UnescapeDataString (p[1]);
              string v = Uri.UnescapeDataString (p[2]);
              if (p[0] == "i")
                values[key] = int.Parse (v, CultureInfo.InvariantCulture);
              else if (p[0] == "f")
                values[key] = float.Parse (v, CultureInfo.InvariantCulture);
              else
                values[key] = v;
            }
        }
        return values;
      }
    }

    // Forgets the cached values (they are read again from the file on next use).
    internal static void Unload ()
    {
      lock (sync)
        values = null;
    }

    static T Get<T> (string key, T defaultValue)
    {
      lock (sync)
      {
        object v;
        if (key != null && Values.TryGetValue (key, out v) && v is T)
          return (T)v;
        return defaultValue;
      }
    }

    static void Set (string key, object value)
    {
      lock (sync)
        Values[key] = value;
    }

    public static int GetInt (string key) { return Get (key, 0); }
    public static int GetInt (string key, int defaultValue) { return Get (key, defaultValue); }
    public static string GetString (string key) { return Get (key, ""); }
    public static string GetString (string key, string defaultValue) { return Get (key, defaultValue); }
    public static void SetInt (string key, int value) { Set (key, value); }
    public static void SetString (string key, string value) { Set (key, value ?? ""); }

    public static bool HasKey (string key)
    {
      lock (sync)
        return key != null && Values.ContainsKey (key);
    }

    public static void DeleteKey (string key)
    {
      lock (sync)
        Values.Remove (key);
    }

    public static void Save ()
    {
      lock (sync)
      {
        if (values == null)
          return;
        StringBuilder sb = new StringBuilder ();
        foreach (KeyValuePair<string, object> e in values)
        {
          string kind = e.Value is int ? "i" : e.Value is float ? "f" : "s";
          string v = e.Value is float ? ((float)e.Value).ToString ("R", CultureInfo.InvariantCulture) : Convert.ToString (e.Value, CultureInfo.InvariantCulture);
          sb.Append (kind).Append ('\t').Append (Uri.EscapeDataString (e.Key)).Append ('\t').Append (Uri.EscapeDataString (v)).Append ('\n');
        }
        Directory.CreateDirectory (Path.GetDirectoryName (FilePath));
        File.WriteAllText (FilePath, sb.ToString ());
      }
    }
  }
}
