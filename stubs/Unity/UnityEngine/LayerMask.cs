// Stand-in for the Unity engine (UnityEngine.LayerMask): Unity's built-in layer names; other names get
// the next free user layer (8 up) the first time they are asked for.
using System.Collections.Generic;

namespace UnityEngine
{
  public struct LayerMask
  {
    static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

    int m_Mask;

    public int value
    {
      get { return m_Mask; }
      set { m_Mask = value; }
    }

    public static implicit operator int (LayerMask mask) { return mask.m_Mask; }
    public static implicit operator LayerMask (int intVal) { return new LayerMask { m_Mask = intVal }; }

    public static int NameToLayer (string layerName)
    {
      if (string.IsNullOrEmpty (layerName))
        return -1;
      lock (names)
      {
        int i = names.IndexOf (layerName);
        if (i >= 0)
          return i;
        if (names.Count >= 32)
          return -1;
        names.Add (layerName);
        return names.Count - 1;
      }
    }

    public static string LayerToName (int layer)
    {
      lock (names)
        return layer >= 0 && layer < names.Count ? names[layer] : "";
    }

    public static int GetMask (params string[] layerNames)
    {
      int mask = 0;
      foreach (string n in layerNames)
      {
        int l = NameToLayer (n);
        if (l >= 0)
          mask |= 1 << l;
      }
      return mask;
    }
  }
}
