// Stand-in for the Unity engine (UnityEngine.TextAreaAttribute): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Field)]
  public sealed class TextAreaAttribute : PropertyAttribute
  {
    public readonly int minLines;
    public readonly int maxLines;

    public TextAreaAttribute () : this (3, 3)
    {
    }

    public TextAreaAttribute (int minLines, int maxLines)
    {
      this.minLines = minLines;
      this.maxLines = maxLines;
    }
  }
}
