// Stand-in for the Unity engine (UnityEngine.SerializeField).
using System;

namespace UnityEngine
{
  [AttributeUsage (AttributeTargets.Field)]
  public sealed class SerializeField : Attribute
  {
  }
}
