// Stand-in for the Unity engine (UnityEngine.ContextMenu): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
  public sealed class ContextMenu : Attribute
  {
    public ContextMenu (string name)
    {
      menuItem = name;
    }

    public string menuItem { get; private set; }
  }
}
