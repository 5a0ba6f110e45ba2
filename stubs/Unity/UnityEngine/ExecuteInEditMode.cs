// Stand-in for the Unity engine (UnityEngine.ExecuteInEditMode): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Class)]
  public sealed class ExecuteInEditMode : Attribute
  {

  }
}
