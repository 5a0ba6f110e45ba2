// Stand-in for the Unity engine (UnityEngine.AudioClip): a blank clip; nothing is played.
namespace UnityEngine
{
  public class AudioClip : Object
  {
    public float length { get; internal set; }
  }
}
