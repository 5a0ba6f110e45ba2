// Stand-in for the Unity engine (UnityEngine.MultilineAttribute): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Field)]
  public sealed class MultilineAttribute : PropertyAttribute
  {
    public readonly int lines;

    public MultilineAttribute () : this (3)
    {
    }

    public MultilineAttribute (int lines)
    {
      this.lines = lines;
    }
  }
}
