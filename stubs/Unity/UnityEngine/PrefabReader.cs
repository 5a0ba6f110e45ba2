// Stand-in for the Unity engine: reads the stand-in's prefab files (Unity's serialized prefabs replaced by plain XML).
//
// <GameObject name="Root" [active="false"] [tag="T"] [layer="5" or "UI"]>
//   <Transform localPosition="0,1,0" localEulerAngles="0,90,0" localScale="1,1,1"/>   (optional)
//   <UILabel text="Hello" color="1,1,1,1" enabled="false"/>      one element per component, named by its type
//   <GameObject name="Child"> ... </GameObject>                  children
// </GameObject>
// Attributes set the component's public or [SerializeField] fields (inherited ones too) or settable properties:
// strings, numbers, bools, enum names ("A, B" for flags), Vector2/3, Quaternion, Rect and Color as
// comma-separated numbers ("r,g,b,a"), Color32 as 0-255 numbers, arrays/lists as ';'-separated items.
// An object-typed field takes "#" (the prefab root), "#Child/Grandchild" (an object inside this prefab;
// the field's component type is looked up there) or a Resources path loaded with the field's type.
// A field holding a [Serializable] class, or an array/list of them, is a nested element named by the field:
//   <Ship3DConfig><CollectorSlots><CollectorSlotConfig slot="#Slot0"/>...</CollectorSlots></Ship3DConfig>
// (one child element per item, named by its type; its attributes and nested elements set the item's fields)
// or, for a single object, <Field a="..."/>. As in Unity, serialized fields the file leaves unset are not
// null: strings are empty, arrays and lists empty, AnimationCurves and [Serializable] objects new.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace UnityEngine
{
  /// <summary>
  /// Builds a GameObject tree from one prefab's XML. Build creates each object with its components
  /// and children. SetMembers, SetNested and SetMember fill component members through Convert, or
  /// through Reference for object references. A member that fails to set is logged, and loading
  /// goes on.
  /// </summary>
  internal static class PrefabReader
  {
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    internal static GameObject Read (string xml, string assetName)
    {
      XElement root = XDocument.Parse (xml).Root;
      if (root == null || root.Name.LocalName != "GameObject")
        throw new FormatException ("Prefab '" + assetName + "': the root element must be <GameObject>");
      // Reference setters wait here until Build has made every object, so a "#Child/Grandchild"
      // path can name an object built later in the file. A reference that fails to resolve is
      // logged, and the rest still resolve.
      List<Action> references = new List<Action> ();
      GameObject go = Build (root, null, assetName, references);
      foreach (Action resolve in references)
      {
        try
        {
          resolve ();
        }
        catch (Exception ex)
        {
          Debug.LogError ("Prefab '" + assetName + "': " + ex.Message);
        }
      }
      return go;
    }

    static GameObject Build (XElement e, GameObject rootGo, string fallbackName, List<Action> references)
    {
      GameObject go = new GameObject ((string)e.Attribute ("name") ?? fallbackName, true);
      if (rootGo == null)
        rootGo = go;
      string active = (string)e.Attribute ("active");
      if (active != null)
        go.activeSelfFlag = bool.Parse (active);
      string tag = (string)e.Attribute ("tag");
      if (tag != null)
        go.tag = tag;
      string layer = (string)e.Attribute ("layer");
      if (layer != null)
      {
        int n;
        go.layer = int.TryParse (layer, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : LayerMask.NameToLayer (layer);
      }
      foreach (XElement child in e.Elements ())
      {
        string typeName = child.Name.LocalName;
        if (typeName == "GameObject")
        {
          go.transform.AddChildRaw (Build (child, rootGo, "GameObject", references).transform);
          continue;
        }
        Type type = TypeResolver.Find (typeName);
        if (type == null || !typeof (Component).IsAssignableFrom (type))
        {
          // As Unity's "missing script": reported, and the rest of the prefab loads.
          Debug.LogError ("Prefab '" + rootGo.name + "': no component type named '" + typeName + "' (on " + go.name + ")");
          continue;
        }
        Component c;
        if (type == typeof (Transform))
          c = go.transform;
        else
        {
          c = (Component)Activator.CreateInstance (type, true);
          c.AttachTo (go);
          go.components.Add (c);
          FillUnset (c, 0);
        }
        SetMembers (c, child, rootGo, references, go.name + "/" + typeName);
      }
      // The editor keeps [RequireComponent] types on a prefab; a file that leaves one out gets it here.
      foreach (Component c in go.components.ToArray ())
        foreach (RequireComponent req in c.GetType ().GetCustomAttributes (typeof (RequireComponent), true))
        {
          Type t = req.m_Type0;
          if (t != null && (object)go.GetComponent (t) == null && !t.IsAbstract)
          {
            Component added = (Component)Activator.CreateInstance (t, true);
            added.AttachTo (go);
            go.components.Add (added);
          }
        }
      return go;
    }

    // The element's attributes and nested elements set the target's members.
    static void SetMembers (object target, XElement e, GameObject rootGo, List<Action> references, string where)
    {
      foreach (XAttribute a in e.Attributes ())
      {
        try
        {
          SetMember (target, a.Name.LocalName, a.Value, rootGo, references);
        }
        catch (Exception ex)
        {
          Debug.LogError ("Prefab '" + rootGo.name + "', " + where + "." + a.Name.LocalName + ": " + ex.Message);
        }
      }
      foreach (XElement nested in e.Elements ())
      {
        try
        {
          SetNested (target, nested, rootGo, references, where + "." + nested.Name.LocalName);
        }
        catch (Exception ex)
        {
          Debug.LogError ("Prefab '" + rootGo.name + "', " + where + "." + nested.Name.LocalName + ": " + ex.Message);
        }
      }
    }

    // <Field><Item .../>...</Field> for an array or list, <Field .../> for a single object.
    static void SetNested (object target, XElement e, GameObject rootGo, List<Action> references, string where)
    {
      FieldInfo f = SerializedField (target.GetType (), e.Name.LocalName);
      if (f == null)
        throw new FormatException ("Prefab: " + target.GetType ().Name + " has no field '" + e.Name.LocalName + "'");
      Type element = ElementType (f.FieldType);
      if (element == null)
      {
        f.SetValue (target, ReadObject (f.FieldType, e, rootGo, references, where));
        return;
      }
      List<XElement> items = e.Elements ().ToList ();
      IList list = f.FieldType.IsArray ? (IList)Array.CreateInstance (element, items.Count) : (IList)Activator.CreateInstance (f.FieldType);
      for (int i = 0; i < items.Count; i++)
      {
        object item = ReadObject (element, items[i], rootGo, references, where + "[" + i + "]");
        if (f.FieldType.IsArray)
          list[i] = item;
        else
          list.Add (item);
      }
      f.SetValue (target, list);
    }

    static object ReadObject (Type type, XElement e, GameObject rootGo, List<Action> references, string where)
    {
      if (typeof (Object).IsAssignableFrom (type) || type.IsPrimitive || type == typeof (string))
        throw new FormatException ("Prefab: a " + type.Name + " is not written as a nested element");
      object o = NewObject (type);
      FillUnset (o, 0);
      SetMembers (o, e, rootGo, references, where);
      return o;
    }

    static object NewObject (Type type)
    {
      return type.IsValueType || type.GetConstructor (Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance (type, true) : RuntimeHelpers.GetUninitializedObject (type);
    }

    static FieldInfo SerializedField (Type type, string name)
    {
      for (Type t = type; t != null && t != typeof (object); t = t.BaseType)
      {
        FieldInfo f = t.GetField (name, Flags);
        if (f != null && Cloner.IsSerialized (f))
          return f;
      }
      return null;
    }

    // Unity's serializer never leaves a serialized string, array, list, AnimationCurve or [Serializable]
    // object null (nested objects only a few levels deep). The stand-in's own engine and NGUI types keep
    // their constructors' values.
    const int MaxDepth = 7;

    static void FillUnset (object target, int depth)
    {
      for (Type t = target.GetType (); t != null && t != typeof (object); t = t.BaseType)
      {
        if (t.Assembly == typeof (Object).Assembly)
          continue;
        foreach (FieldInfo f in t.GetFields (Flags))
        {
          if (!Cloner.IsSerialized (f) || f.GetValue (target) != null)
            continue;
          Type ft = f.FieldType;
          Type element = ElementType (ft);
          if (ft == typeof (string))
            f.SetValue (target, "");
          else if (ft.IsArray && ft.GetArrayRank () == 1)
            f.SetValue (target, Array.CreateInstance (element, 0));
          else if (element != null)
            f.SetValue (target, Activator.CreateInstance (ft));
          else if (ft == typeof (AnimationCurve))
            f.SetValue (target, new AnimationCurve ());
          else if (depth < MaxDepth && ft.IsClass && !typeof (Object).IsAssignableFrom (ft) && !ft.IsAbstract && ft.IsDefined (typeof (SerializableAttribute), false) && (ft.Namespace == null || !ft.Namespace.StartsWith ("System")))
          {
            object o = NewObject (ft);
            FillUnset (o, depth + 1);
            f.SetValue (target, o);
          }
        }
      }
    }

    static void SetMember (object target, string member, string value, GameObject rootGo, List<Action> references)
    {
      Type type = target.GetType ();
      for (Type t = type; t != null && t != typeof (object); t = t.BaseType)
      {
        FieldInfo f = t.GetField (member, Flags);
        if (f != null && !f.IsStatic && (Cloner.IsSerialized (f) || f.DeclaringType.Assembly == typeof (Object).Assembly))
        {
          Assign (value, f.FieldType, rootGo, references, v => f.SetValue (target, v));
          return;
        }
        // Unlike Unity's serializer, which writes only fields, this also accepts a settable
        // property without indexer parameters. It is checked after the field of the same class
        // level.
        PropertyInfo p = t.GetProperty (member, Flags);
        if (p != null && p.CanWrite && p.GetIndexParameters ().Length == 0)
        {
          Assign (value, p.PropertyType, rootGo, references, v => p.SetValue (target, v));
          return;
        }
      }
      throw new FormatException ("Prefab: " + type.Name + " has no field or property '" + member + "'");
    }

    static void Assign (string value, Type type, GameObject rootGo, List<Action> references, Action<object> set)
    {
      if (IsObjectReference (type))
        references.Add (() => set (Reference (value, type, rootGo)));
      else
        set (Convert (value, type, rootGo));
    }

    static bool IsObjectReference (Type type)
    {
      if (typeof (Object).IsAssignableFrom (type))
        return true;
      Type element = ElementType (type);
      return element != null && typeof (Object).IsAssignableFrom (element);
    }

    static Type ElementType (Type type)
    {
      if (type.IsArray)
        return type.GetElementType ();
      if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof (List<>))
        return type.GetGenericArguments ()[0];
      return null;
    }

    static object Reference (string value, Type type, GameObject rootGo)
    {
      Type element = ElementType (type);
      if (element != null)
        return MakeList (type, element, value, item => Reference (item, element, rootGo));
      if (value.Length == 0)
        return null;
      if (value.StartsWith ("#"))
      {
        Transform t = value.Length == 1 ? rootGo.transform : rootGo.transform.Find (value.Substring (1));
        if ((object)t == null)
          throw new FormatException ("Prefab: no object '" + value + "' inside the prefab");
        if (type.IsAssignableFrom (typeof (GameObject)))
          return t.gameObject;
        return t.gameObject.GetComponent (type);
      }
      Object asset = Resources.Load (value, type);
      if (asset == null)
        Debug.LogWarning ("Prefab: no " + type.Name + " at Resources path '" + value + "'");
      return asset;
    }

    static object MakeList (Type type, Type element, string value, Func<string, object> item)
    {
      string[] parts = value.Length == 0 ? new string[0] : value.Split (';');
      IList list = type.IsArray ? (IList)Array.CreateInstance (element, parts.Length) : (IList)Activator.CreateInstance (type);
      for (int i = 0; i < parts.Length; i++)
      {
        object v = item (parts[i].Trim ());
        if (type.IsArray)
          list[i] = v;
        else
          list.Add (v);
      }
      return list;
    }

    static float[] Floats (string value)
    {
      string[] parts = value.Split (',');
      float[] f = new float[parts.Length];
      for (int i = 0; i < parts.Length; i++)
        f[i] = float.Parse (parts[i].Trim (), CultureInfo.InvariantCulture);
      return f;
    }

    static float At (float[] f, int i, float fallback)
    {
      return i < f.Length ? f[i] : fallback;
    }

    internal static object Convert (string value, Type type, GameObject rootGo)
    {
      Type nullable = Nullable.GetUnderlyingType (type);
      if (nullable != null)
        return value.Length == 0 ? null : Convert (value, nullable, rootGo);
      if (type == typeof (string) || type == typeof (object))
        return value;
      if (type.IsEnum)
      {
        long n;
        if (long.TryParse (value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
          return Enum.ToObject (type, n);
        return Enum.Parse (type, value, true);
      }
      if (type == typeof (bool))
        return bool.Parse (value);
      if (type.IsPrimitive || type == typeof (decimal))
        return System.Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
      if (type == typeof (Vector2))
      {
        float[] f = Floats (value);
        return new Vector2 (At (f, 0, 0f), At (f, 1, 0f));
      }
      if (type == typeof (Vector3))
      {
        float[] f = Floats (value);
        return new Vector3 (At (f, 0, 0f), At (f, 1, 0f), At (f, 2, 0f));
      }
      if (type == typeof (Quaternion))
      {
        float[] f = Floats (value);
        return f.Length == 4 ? new Quaternion (f[0], f[1], f[2], f[3]) : Quaternion.Euler (At (f, 0, 0f), At (f, 1, 0f), At (f, 2, 0f));
      }
      if (type == typeof (Rect))
      {
        float[] f = Floats (value);
        return new Rect (At (f, 0, 0f), At (f, 1, 0f), At (f, 2, 0f), At (f, 3, 0f));
      }
      if (type == typeof (Color))
      {
        float[] f = Floats (value);
        return new Color (At (f, 0, 0f), At (f, 1, 0f), At (f, 2, 0f), At (f, 3, 1f));
      }
      if (type == typeof (Color32))
      {
        float[] f = Floats (value);
        return new Color32 ((byte)At (f, 0, 0f), (byte)At (f, 1, 0f), (byte)At (f, 2, 0f), (byte)At (f, 3, 255f));
      }
      Type element = ElementType (type);
      if (element != null)
        return MakeList (type, element, value, item => Convert (item, element, rootGo));
      throw new FormatException ("Prefab: can't set a value of type " + type.Name + " from '" + value + "'");
    }
  }
}
