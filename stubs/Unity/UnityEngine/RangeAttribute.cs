// Stand-in for the Unity engine (UnityEngine.RangeAttribute): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Field)]
  public sealed class RangeAttribute : PropertyAttribute
  {
    public readonly float min;
    public readonly float max;

    public RangeAttribute (float min, float max)
    {
      this.min = min;
      this.max = max;
    }
  }
}
