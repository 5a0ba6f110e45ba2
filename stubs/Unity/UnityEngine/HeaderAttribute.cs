// Stand-in for the Unity engine (UnityEngine.HeaderAttribute): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
  public sealed class HeaderAttribute : PropertyAttribute
  {
    public readonly string header;

    public HeaderAttribute (string header)
    {
      this.header = header;
    }
  }
}
