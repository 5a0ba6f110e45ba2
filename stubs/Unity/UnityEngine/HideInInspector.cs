// Stand-in for the Unity engine (UnityEngine.HideInInspector): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Field)]
  public sealed class HideInInspector : Attribute
  {

  }
}
