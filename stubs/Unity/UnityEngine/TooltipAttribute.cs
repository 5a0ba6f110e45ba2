// Stand-in for the Unity engine (UnityEngine.TooltipAttribute): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Field)]
  public sealed class TooltipAttribute : PropertyAttribute
  {
    public readonly string tooltip;

    public TooltipAttribute (string tooltip)
    {
      this.tooltip = tooltip;
    }
  }
}
