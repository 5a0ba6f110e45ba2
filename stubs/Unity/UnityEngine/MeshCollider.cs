// Stand-in for the Unity engine (UnityEngine.MeshCollider): rays test the mesh's bounds.
namespace UnityEngine
{
  public class MeshCollider : Collider
  {
    public Mesh sharedMesh { get; set; }
    public bool convex { get; set; }

    internal override bool LocalBox (out Vector3 c, out Vector3 s)
    {
      c = sharedMesh == null ? Vector3.zero : sharedMesh.bounds.center;
      s = sharedMesh == null ? Vector3.zero : sharedMesh.bounds.size;
      return sharedMesh != null;
    }
  }
}
