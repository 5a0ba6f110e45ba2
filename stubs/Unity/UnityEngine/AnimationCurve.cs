// Stand-in for the Unity engine (UnityEngine.AnimationCurve): a curve with no keys (none is ever added here) evaluates to 0.
using System;

namespace UnityEngine
{
  [Serializable]
  public class AnimationCurve
  {
    public AnimationCurve ()
    {
    }

    public float Evaluate (float time)
    {
      return 0f;
    }
  }
}
