// Stand-in for the Unity engine (UnityEngine.TrackedReference): base of AnimationState.
namespace UnityEngine
{
  public class TrackedReference
  {
  }
}
