// Stand-in for the Unity engine (UnityEngine.AddComponentMenu): editor/inspector metadata; no runtime effect.
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Class)]
  public sealed class AddComponentMenu : Attribute
  {
    public AddComponentMenu (string menuName)
    {
    }
  }
}
