// Stand-in for the Unity engine (UnityEngine.Object): identity, names, Instantiate, Destroy and the null rule.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    static int nextId;

    internal int instanceId;
    internal bool destroyed;
    internal bool destroyPending;
    string objName;

    public Object ()
    {
      // Ids here start at 1 and only grow. Unity gives objects created at run time negative ids.
      instanceId = System.Threading.Interlocked.Increment (ref nextId);
    }

    public virtual string name
    {
      get { return objName; }
      set { objName = value; }
    }

    public override int GetHashCode ()
    {
      return instanceId;
    }

    public override bool Equals (object other)
    {
      if (other != null && !(other is Object))
        return false;
      return this == (Object)other;
    }

    public override string ToString ()
    {
      return (name ?? "") + " (" + GetType ().FullName + ")";
    }

    // A field-wise copy with its own identity (Instantiate of an asset).
    internal Object ShallowCopy ()
    {
      Object copy = (Object)MemberwiseClone ();
      copy.instanceId = System.Threading.Interlocked.Increment (ref nextId);
      copy.destroyed = false;
      copy.destroyPending = false;
      return copy;
    }

    internal static bool IsAlive (Object o)
    {
      return (object)o != null && !o.destroyed;
    }

    public static bool operator == (Object x, Object y)
    {
      bool xn = !IsAlive (x);
      bool yn = !IsAlive (y);
      if (xn || yn)
        return xn && yn;
      return ReferenceEquals (x, y);
    }

    public static bool operator != (Object x, Object y)
    {
      return !(x == y);
    }

    // ---- Instantiate ----

    public static Object Instantiate (Object original)
    {
      return Cloner.Clone (original, null, null);
    }

    public static T Instantiate<T> (T original) where T : Object
    {
      return (T)Cloner.Clone (original, null, null);
    }

    // ---- Destroy ----

    public static void Destroy (Object obj)
    {
      Destroy (obj, 0f);
    }

    public static void Destroy (Object obj, float t)
    {
      if (!IsAlive (obj))
        return;
      Engine.QueueDestroy (obj, t);
    }

    public static void DestroyImmediate (Object obj)
    {
      Engine.DestroyNow (obj);
    }

    // No level is loaded here, so every object lives on as it is.
    public static void DontDestroyOnLoad (Object target)
    {
    }

    // ---- Find ----

    public static Object FindObjectOfType (Type type)
    {
      return FindObjectsOfType (type).FirstOrDefault ();
    }

    public static Object[] FindObjectsOfType (Type type)
    {
      List<Object> found = new List<Object> ();
      foreach (GameObject go in Engine.SceneObjects ())
      {
        if (!go.activeInHierarchy)
          continue;
        if (type.IsAssignableFrom (typeof (GameObject)))
          found.Add (go);
        foreach (Component c in go.components)
          if (type.IsInstanceOfType (c) && !c.destroyed)
            found.Add (c);
      }
      return found.ToArray ();
    }

    public static T[] FindObjectsOfType<T> () where T : Object
    {
      return FindObjectsOfType (typeof (T)).Cast<T> ().ToArray ();
    }

    public static Object[] FindSceneObjectsOfType (Type type)
    {
      return FindObjectsOfType (type);
    }
  }
}
