// Stand-in for the Unity engine: Object.Instantiate's copy of a GameObject hierarchy and its components.
// Like Unity's serializer it copies serialized fields (public or [SerializeField], not [NonSerialized]);
// the stand-in's own engine/NGUI types have all their fields copied. References to objects inside the
// copied hierarchy are pointed at the copies; other object references (assets, scene objects) are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
  internal static class Cloner
  {
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly object Skip = new object ();

    internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
    {
      if (!Object.IsAlive (original))
        throw new ArgumentException ("The Object you want to instantiate is null.");
      GameObject go = original as GameObject;
      Component comp = original as Component;
      if ((object)go == null && (object)comp == null)
      {
        Object copy = original is Material ? new Material ((Material)original) : original.ShallowCopy ();
        copy.name = original.name + "(Clone)";
        return copy;
      }
      GameObject src = go ?? comp.gameObject;
      Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
      List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>> ();
      GameObject root = CloneTree (src, map, pairs);
      foreach (KeyValuePair<Component, Component> p in pairs)
        CopyFields (p.Key, p.Value, p.Key.GetType (), map);
      root.name = src.name + "(Clone)";
      Transform rt = root.transform;
      rt.localPosition = position ?? src.transform.position;
      rt.localRotation = rotation ?? src.transform.rotation;
      rt.localScale = src.transform.localScale;
      Engine.Promote (root);
      return (object)go != null ? (Object)root : (Object)map[comp];
    }

    static GameObject CloneTree (GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
    {
      GameObject c = new GameObject (src.name, true);
      c.tag = src.tag;
      c.layer = src.layer;
      c.isStatic = src.isStatic;
      c.activeSelfFlag = src.activeSelfFlag;
      map[src] = c;
      map[src.transform] = c.transform;
      c.transform.localPosition = src.transform.localPosition;
      c.transform.localRotation = src.transform.localRotation;
      c.transform.localScale = src.transform.localScale;
      foreach (Component sc in src.components)
      {
        if (sc is Transform || sc.destroyed)
          continue;
        Component dc = (Component)Activator.CreateInstance (sc.GetType (), true);
        dc.AttachTo (c);
        c.components.Add (dc);
        map[sc] = dc;
        pairs.Add (new KeyValuePair<Component, Component> (sc, dc));
      }
      foreach (Transform child in src.transform.children)
        if (!child.destroyed)
          c.transform.AddChildRaw (CloneTree (child.gameObject, map, pairs).transform);
      return c;
    }

    static bool IsCoreType (Type t)
    {
      return t == typeof (Object) || t == typeof (Component) || t == typeof (Behaviour) || t == typeof (MonoBehaviour) || t == typeof (object) || t == typeof (ValueType);
    }

    internal static bool IsSerialized (FieldInfo f)
    {
      if (f.IsStatic || f.IsLiteral || f.IsDefined (typeof (NonSerializedAttribute), false) || typeof (Delegate).IsAssignableFrom (f.FieldType))
        return false;
      if (f.DeclaringType.Assembly == typeof (Object).Assembly)
        return true;
      if (f.IsInitOnly)
        return false;
      return f.IsPublic || f.IsDefined (typeof (SerializeField), true);
    }

    static void CopyFields (object src, object dst, Type type, Dictionary<object, object> map)
    {
      for (Type t = type; t != null && !IsCoreType (t); t = t.BaseType)
        foreach (FieldInfo f in t.GetFields (Flags))
        {
          if (!IsSerialized (f))
            continue;
          object v = CloneValue (f.GetValue (src), map);
          if (v != Skip)
            f.SetValue (dst, v);
        }
      Behaviour sb = src as Behaviour;
      if ((object)sb != null)
        ((Behaviour)dst).enabledFlag = sb.enabledFlag;
    }

    static object CloneValue (object v, Dictionary<object, object> map)
    {
      // A null field stays null in the copy, whereas Unity's serializer gives a null field of a
      // [Serializable] class type a new default instance.
      if (v == null)
        return null;
      Type t = v.GetType ();
      if (v is Object)
      {
        object mapped;
        return map.TryGetValue (v, out mapped) ? mapped : v;
      }
      if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || t.IsValueType)
        return v;
      object done;
      // Arrays, lists and [Serializable] objects reached twice, or in a cycle, map to one shared
      // copy. Unity's serializer instead writes such class fields inline, so each field gets its
      // own separate copy.
      if (map.TryGetValue (v, out done))
        return done;
      if (t.IsArray)
      {
        Array a = (Array)v;
        if (a.Rank != 1)
          return Skip;
        Array copy = Array.CreateInstance (t.GetElementType (), a.Length);
        map[v] = copy;
        for (int i = 0; i < a.Length; i++)
        {
          object e = CloneValue (a.GetValue (i), map);
          copy.SetValue (e == Skip ? a.GetValue (i) : e, i);
        }
        return copy;
      }
      if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>))
      {
        IList list = (IList)v;
        IList copy = (IList)Activator.CreateInstance (t);
        map[v] = copy;
        foreach (object item in list)
        {
          object e = CloneValue (item, map);
          copy.Add (e == Skip ? item : e);
        }
        return copy;
      }
      if (t.IsDefined (typeof (SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith ("System")))
      {
        object copy = t.GetConstructor (Type.EmptyTypes) != null ? Activator.CreateInstance (t, true) : RuntimeHelpers.GetUninitializedObject (t);
        map[v] = copy;
        CopyFields (v, copy, t, map);
        return copy;
      }
      return Skip;
    }
  }
}
