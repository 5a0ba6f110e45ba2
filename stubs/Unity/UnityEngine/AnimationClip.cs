// Stand-in for the Unity engine (UnityEngine.AnimationClip): a blank clip; nothing is animated.
namespace UnityEngine
{
  public class AnimationClip : Object
  {
    public float length { get; set; }
    public WrapMode wrapMode { get; set; }
  }
}
