// Stand-in for the Unity engine (UnityEngine.SkinnedMeshRenderer).
namespace UnityEngine
{
  public class SkinnedMeshRenderer : Renderer
  {
    public Mesh sharedMesh { get; set; }
    public Transform[] bones { get; set; } = new Transform[0];
    public Transform rootBone { get; set; }
    public bool updateWhenOffscreen { get; set; }
    public SkinQuality quality { get; set; }
  }
}
