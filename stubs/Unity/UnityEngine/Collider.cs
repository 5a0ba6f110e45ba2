// Stand-in for the Unity engine (UnityEngine.Collider): keeps its state; no physics or rendering.
namespace UnityEngine
{
  public class Collider : Component
  {
  }
}
