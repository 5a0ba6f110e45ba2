// Stand-in for the Unity engine (UnityEngine.Rigidbody): keeps its state; no physics or rendering.
namespace UnityEngine
{
  public class Rigidbody : Component
  {
  }
}
