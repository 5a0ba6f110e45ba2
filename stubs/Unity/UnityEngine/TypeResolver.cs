// Stand-in for the Unity engine: finds a type by its simple or full name across the loaded assemblies
// (for the prefab files' component names).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  internal static class TypeResolver
  {
    static readonly Dictionary<string, Type> cache = new Dictionary<string, Type> ();

    internal static Type Find (string name)
    {
      lock (cache)
      {
        Type found;
        if (cache.TryGetValue (name, out found) && found != null)
          return found;
        found = null;
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies ())
        {
          Type[] types;
          try
          {
            types = asm.GetTypes ();
          }
          catch (ReflectionTypeLoadException e)
          {
            types = e.Types;
          }
          foreach (Type t in types)
          {
            if (t == null || (t.Name != name && t.FullName != name))
              continue;
            if (found == null || typeof (Component).IsAssignableFrom (t) && !typeof (Component).IsAssignableFrom (found))
              found = t;
          }
        }
        if (found != null)
          cache[name] = found;
        return found;
      }
    }
  }
}
