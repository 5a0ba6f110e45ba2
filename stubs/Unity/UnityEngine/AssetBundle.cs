// Stand-in for the Unity engine (UnityEngine.AssetBundle). A stand-in bundle file is either one prefab file
// (the stand-in's XML prefab format; it is the main asset) or a zip of asset files (prefabs, text files,
// placeholders) named as Resources files are; the first entry is the main asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
  /// <summary>
  /// Offers only mainAsset and Unload, while Unity's AssetBundle also has Load, LoadAsync, LoadAll
  /// and Contains.
  /// </summary>
  public sealed class AssetBundle : Object
  {
    // entry name without extension -> (extension, bytes)
    readonly List<KeyValuePair<string, KeyValuePair<string, byte[]>>> entries = new List<KeyValuePair<string, KeyValuePair<string, byte[]>>> ();
    readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

    AssetBundle ()
    {
    }

    public static AssetBundle CreateFromFile (string path)
    {
      if (!File.Exists (path))
      {
        Debug.LogError ("Couldn't open file " + path + " as an asset bundle");
        return null;
      }
      return CreateFromMemoryImmediate (File.ReadAllBytes (path), Path.GetFileNameWithoutExtension (path));
    }

    internal static AssetBundle CreateFromMemoryImmediate (byte[] binary, string bundleName)
    {
      if (binary == null || binary.Length == 0)
        return null;
      AssetBundle bundle = new AssetBundle { name = bundleName };
      if (binary.Length > 4 && binary[0] == 'P' && binary[1] == 'K')
      {
        using (ZipArchive zip = new ZipArchive (new MemoryStream (binary), ZipArchiveMode.Read))
          foreach (ZipArchiveEntry e in zip.Entries)
          {
            if (e.FullName.EndsWith ("/"))
              continue;
            MemoryStream ms = new MemoryStream ();
            using (Stream s = e.Open ())
              s.CopyTo (ms);
            string entryPath = e.FullName;
            string ext = Path.GetExtension (entryPath);
            string key = entryPath.Substring (0, entryPath.Length - ext.Length);
            bundle.entries.Add (new KeyValuePair<string, KeyValuePair<string, byte[]>> (key, new KeyValuePair<string, byte[]> (ext, ms.ToArray ())));
          }
      }
      else
        bundle.entries.Add (new KeyValuePair<string, KeyValuePair<string, byte[]>> (bundleName, new KeyValuePair<string, byte[]> (".prefab", binary)));
      return bundle;
    }

    public Object mainAsset
    {
      get { return entries.Count == 0 ? null : LoadEntry (entries[0], typeof (Object)); }
    }

    public void Unload (bool unloadAllLoadedObjects)
    {
      if (unloadAllLoadedObjects)
        foreach (Object o in loaded.Values)
          Engine.DestroyNow (o);
      loaded.Clear ();
      entries.Clear ();
      destroyed = true;
    }

    Object LoadEntry (KeyValuePair<string, KeyValuePair<string, byte[]>> e, Type type)
    {
      string ext = e.Value.Key.ToLowerInvariant ();
      string assetName = Path.GetFileName (e.Key);
      Object asset;
      if (!loaded.TryGetValue (e.Key, out asset))
      {
        if (ext == ".prefab" || ext == ".unity3d")
          asset = PrefabReader.Read (Encoding.UTF8.GetString (e.Value.Value), assetName);
        else if (ext == ".xml" || ext == ".txt" || ext == ".bytes" || ext == ".json")
          asset = new TextAsset (e.Value.Value) { name = assetName };
        else
        {
          Type kind = ext == ".wav" || ext == ".ogg" || ext == ".mp3" ? typeof (AudioClip)
            : ext == ".anim" ? typeof (AnimationClip)
            : ext == ".mat" ? typeof (Material)
            : typeof (Texture2D);
          // Audio, animation, material and unknown entries become an empty object of the chosen
          // type with no data from the bytes, unlike Unity, which loads the asset's contents. Any
          // other extension gives a blank Texture2D.
          asset = (Object)Activator.CreateInstance (kind, true);
          asset.name = assetName;
        }
        loaded[e.Key] = asset;
      }
      if (asset is GameObject && typeof (Component).IsAssignableFrom (type))
        return ((GameObject)asset).GetComponent (type);
      return type.IsInstanceOfType (asset) ? asset : null;
    }
  }
}
