// Stand-in for the Unity engine (UnityEngine.MeshFilter): keeps its state; no physics or rendering.
namespace UnityEngine
{
  public class MeshFilter : Component
  {
  }
}
