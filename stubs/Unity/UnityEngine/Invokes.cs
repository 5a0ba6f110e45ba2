// Stand-in for the Unity engine: MonoBehaviour.Invoke/InvokeRepeating timers run by the frame loop.
using System.Collections.Generic;

namespace UnityEngine
{
  internal static class Invokes
  {
    class Entry
    {
      internal MonoBehaviour owner;
      internal string method;
      internal float due;
      internal float repeat;
    }

    static readonly List<Entry> entries = new List<Entry> ();

    internal static void Add (MonoBehaviour owner, string method, float delay, float repeat)
    {
      entries.Add (new Entry { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
    }

    internal static void Cancel (MonoBehaviour owner, string method)
    {
      entries.RemoveAll (e => e.owner == (object)owner && (method == null || e.method == method));
    }

    internal static bool IsInvoking (MonoBehaviour owner, string method)
    {
      return entries.Exists (e => e.owner == (object)owner && (method == null || e.method == method));
    }

    internal static void Clear ()
    {
      entries.Clear ();
    }

    internal static void Run ()
    {
      foreach (Entry e in entries.ToArray ())
      {
        if (!entries.Contains (e) || Time.time < e.due)
          continue;
        if (!Object.IsAlive (e.owner))
        {
          entries.Remove (e);
          continue;
        }
        if (e.repeat > 0f)
          e.due += e.repeat;
        else
          entries.Remove (e);
        if (e.owner.isActiveAndEnabled)
          Messages.Call (e.owner, e.method);
      }
    }
  }
}
