// Stand-in for the Unity engine (UnityEngine.Animation): keeps its state; nothing is animated.
namespace UnityEngine
{
  public class Animation : Behaviour
  {
  }
}
