// Stand-in for the Unity engine: calls script messages (Awake, Update, SendMessage targets, ...) by name via reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  internal static class Messages
  {
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<(Type, string), List<MethodInfo>> cache = new Dictionary<(Type, string), List<MethodInfo>> ();

    // Methods of that name, most-derived declaring type first.
    static List<MethodInfo> Candidates (Type type, string name)
    {
      lock (cache)
      {
        List<MethodInfo> list;
        if (cache.TryGetValue ((type, name), out list))
          return list;
        list = new List<MethodInfo> ();
        for (Type t = type; t != null && t != typeof (MonoBehaviour) && t != typeof (object); t = t.BaseType)
          foreach (MethodInfo m in t.GetMethods (Flags))
            if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters ().Length <= 1)
              if (!list.Exists (o => o.GetParameters ().Length == m.GetParameters ().Length))
                list.Add (m);
        cache[(type, name)] = list;
        return list;
      }
    }

    static MethodInfo Pick (List<MethodInfo> list, object arg, bool hasArg)
    {
      MethodInfo zero = null;
      MethodInfo one = null;
      foreach (MethodInfo m in list)
      {
        ParameterInfo[] ps = m.GetParameters ();
        if (ps.Length == 0)
        {
          if (zero == null)
            zero = m;
        }
        else if (one == null)
        {
          Type pt = ps[0].ParameterType;
          if (hasArg ? (arg == null ? !pt.IsValueType || Nullable.GetUnderlyingType (pt) != null : pt.IsInstanceOfType (arg)) : ps[0].HasDefaultValue)
            one = m;
        }
      }
      if (hasArg)
        return one ?? zero;
      return zero ?? one;
    }

    // Calls a lifecycle message on a behaviour; returns false if it has none.
    internal static bool Call (MonoBehaviour mb, string name)
    {
      MethodInfo m = Pick (Candidates (mb.GetType (), name), null, false);
      if (m == null)
        return false;
      Invoke (mb, m, null, false);
      return true;
    }

    internal static bool Call (MonoBehaviour mb, string name, object arg)
    {
      MethodInfo m = Pick (Candidates (mb.GetType (), name), arg, true);
      if (m == null)
        return false;
      Invoke (mb, m, arg, true);
      return true;
    }

    static void Invoke (MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
    {
      ParameterInfo[] ps = m.GetParameters ();
      object[] args = null;
      if (ps.Length == 1)
        args = new object[] { hasArg ? arg : ps[0].DefaultValue };
      object result;
      try
      {
        result = m.Invoke (mb, args);
      }
      catch (TargetInvocationException e)
      {
        Engine.ReportException (e.InnerException ?? e, mb);
        return;
      }
      IEnumerator routine = result as IEnumerator;
      if (routine != null)
        Coroutines.Start (mb, routine);
    }

    internal static bool Send (GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
    {
      bool any = false;
      if (Object.IsAlive (go) && (go.isTemplate || go.activeInHierarchy))
      {
        foreach (Component c in go.components.ToArray ())
        {
          MonoBehaviour mb = c as MonoBehaviour;
          if ((object)mb == null || mb.destroyed)
            continue;
          MethodInfo m = Pick (Candidates (mb.GetType (), name), arg, hasArg);
          if (m == null)
            continue;
          any = true;
          Invoke (mb, m, arg, hasArg);
        }
      }
      if (!any && options == SendMessageOptions.RequireReceiver)
        Debug.LogError ("SendMessage " + name + " has no receiver!");
      return any;
    }
  }
}
