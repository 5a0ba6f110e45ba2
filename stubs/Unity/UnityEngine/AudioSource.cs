// Stand-in for the Unity engine (UnityEngine.AudioSource): keeps its state; nothing is played.
namespace UnityEngine
{
  public class AudioSource : Behaviour
  {
  }
}
