// Stand-in for the Unity engine (UnityEngine.SkinnedMeshRenderer).
namespace UnityEngine
{
  public class SkinnedMeshRenderer : Renderer
  {
  }
}
