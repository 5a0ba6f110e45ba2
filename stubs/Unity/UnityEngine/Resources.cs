// Stand-in for the Unity engine (UnityEngine.Resources): loads assets from the resources folder
// (002_Mech/Resources found above the working directory or the program's folder).
// A path names a file without its extension: .prefab files give GameObject templates (see PrefabReader),
// .xml/.txt/.bytes/.json files give TextAssets, and any file of that name gives a blank AudioClip,
// Texture2D, AnimationClip, Material or Font when that type is asked for. No file gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public static class Resources
  {
    static string root;
    static readonly Dictionary<string, Object> cache = new Dictionary<string, Object> ();
    static readonly object sync = new object ();

    internal static string Root
    {
      get
      {
        lock (sync)
        {
          if (root == null)
            root = FindDefaultRoot ();
          return root;
        }
      }
    }

    static string FindDefaultRoot ()
    {
      foreach (string start in new[] { Directory.GetCurrentDirectory (), AppContext.BaseDirectory })
        for (DirectoryInfo d = new DirectoryInfo (start); d != null; d = d.Parent)
        {
          string candidate = Path.Combine (d.FullName, "002_Mech", "Resources");
          if (Directory.Exists (candidate))
            return candidate;
        }
      return Path.Combine (Directory.GetCurrentDirectory (), "002_Mech", "Resources");
    }

    // The folder under Root for a relative folder path, matched without regard to case; null if none.
    static string FindDirectory (string relative)
    {
      string dir = Root;
      if (!Directory.Exists (dir))
        return null;
      foreach (string part in (relative ?? "").Split (new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
      {
        string exact = Path.Combine (dir, part);
        if (Directory.Exists (exact))
        {
          dir = exact;
          continue;
        }
        dir = Directory.GetDirectories (dir).FirstOrDefault (d => string.Equals (Path.GetFileName (d), part, StringComparison.OrdinalIgnoreCase));
        if (dir == null)
          return null;
      }
      return dir;
    }

    internal static void ClearCache ()
    {
      lock (sync)
        cache.Clear ();
    }

    public static Object Load (string path)
    {
      return Load (path, typeof (Object));
    }

    public static Object Load (string path, Type systemTypeInstance)
    {
      if (string.IsNullOrEmpty (path))
        return null;
      path = path.Replace ('\\', '/');
      string dir = FindDirectory (Path.GetDirectoryName (path));
      string baseName = Path.GetFileName (path);
      if (dir == null)
        return null;
      // Names match without regard to case, as in Unity's players; an exact match comes first.
      foreach (string file in Directory.GetFiles (dir).OrderBy (f => Path.GetFileNameWithoutExtension (f) == baseName ? 0 : 1).ThenBy (f => f, StringComparer.Ordinal))
      {
        if (!string.Equals (Path.GetFileNameWithoutExtension (file), baseName, StringComparison.OrdinalIgnoreCase) || file.EndsWith (".meta"))
          continue;
        Object asset = LoadFile (file, systemTypeInstance);
        if (asset != null)
          return asset;
      }
      return null;
    }

    // One asset from one file, of the asked type (or the file's natural type for Object); cached per file and type.
    static Object LoadFile (string file, Type type)
    {
      Type kind = AssetKind (file, type);
      if (kind == null)
        return null;
      string key = file + "|" + kind.FullName;
      Object asset;
      lock (sync)
      {
        if (!cache.TryGetValue (key, out asset) || !Object.IsAlive (asset))
        {
          asset = CreateAsset (file, kind);
          if (asset == null)
            return null;
          cache[key] = asset;
        }
      }
      if (asset is GameObject && typeof (Component).IsAssignableFrom (type))
        return ((GameObject)asset).GetComponent (type);
      return type.IsInstanceOfType (asset) ? asset : null;
    }

    static readonly string[] TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml" };

    static Type AssetKind (string file, Type type)
    {
      string ext = Path.GetExtension (file).ToLowerInvariant ();
      if (ext == ".prefab")
        return typeof (GameObject);
      if (TextExtensions.Contains (ext))
        return typeof (TextAsset);
      if (type == typeof (Texture))
        return typeof (Texture2D);
      if (type == typeof (AudioClip) || type == typeof (Texture2D) || type == typeof (AnimationClip) || type == typeof (Material) || type == typeof (Font))
        return type;
      switch (ext)
      {
        case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": return typeof (Texture2D);
        case ".wav": case ".ogg": case ".mp3": case ".aif": return typeof (AudioClip);
        case ".anim": return typeof (AnimationClip);
        case ".mat": return typeof (Material);
        case ".ttf": case ".otf": case ".fontsettings": return typeof (Font);
      }
      return null;
    }

    internal static Object CreateAsset (string file, Type kind)
    {
      string name = Path.GetFileNameWithoutExtension (file);
      if (kind == typeof (GameObject))
        return PrefabReader.Read (File.ReadAllText (file), name);
      if (kind == typeof (TextAsset))
        return new TextAsset (File.ReadAllBytes (file)) { name = name };
      Object asset = (Object)Activator.CreateInstance (kind, true);
      asset.name = name;
      return asset;
    }

    /// <summary>
    /// Nothing is freed here; the returned operation is already done, while Unity unloads
    /// unreferenced assets in the background.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets ()
    {
      return new AsyncOperation { isDoneValue = true };
    }

    public static void UnloadAsset (Object assetToUnload)
    {
      lock (sync)
        foreach (string key in cache.Where (e => e.Value == (object)assetToUnload).Select (e => e.Key).ToList ())
          cache.Remove (key);
    }

    /// <summary>
    /// Only scene objects, their components and cached loaded assets are found here, while Unity
    /// also returns hidden and internal objects and all loaded assets.
    /// </summary>
    public static Object[] FindObjectsOfTypeAll (Type type)
    {
      List<Object> found = new List<Object> ();
      foreach (GameObject go in Engine.SceneObjects ())
      {
        if (type.IsInstanceOfType (go))
          found.Add (go);
        found.AddRange (go.components.Where (c => type.IsInstanceOfType (c)));
      }
      lock (sync)
        foreach (Object asset in cache.Values)
        {
          if (!Object.IsAlive (asset))
            continue;
          if (type.IsInstanceOfType (asset))
            found.Add (asset);
          if (asset is GameObject)
            found.AddRange (((GameObject)asset).GetComponentsInChildren (typeof (Component), true).Where (c => type.IsInstanceOfType (c)));
        }
      return found.Distinct ().ToArray ();
    }
  }
}
