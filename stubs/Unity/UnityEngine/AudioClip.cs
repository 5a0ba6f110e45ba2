// Stand-in for the Unity engine (UnityEngine.AudioClip): a blank clip; nothing is played.
namespace UnityEngine
{
  public class AudioClip : Object
  {
    public float length { get; internal set; }
    public int samples { get; internal set; }
    public int channels { get; internal set; } = 1;
    public int frequency { get; internal set; } = 44100;
    public bool isReadyToPlay { get { return true; } }
  }
}
