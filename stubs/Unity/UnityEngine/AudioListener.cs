// Stand-in for the Unity engine (UnityEngine.AudioListener): keeps the global volume and pause state.
namespace UnityEngine
{
  public class AudioListener : Behaviour
  {
    public static float volume { get; set; } = 1f;
  }
}
