// Stand-in for the Unity engine (UnityEngine.SphereCollider): rays test its bounding box.
namespace UnityEngine
{
  public class SphereCollider : Collider
  {
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;

    internal override bool LocalBox (out Vector3 c, out Vector3 s)
    {
      c = center;
      s = Vector3.one * radius * 2f;
      return true;
    }
  }
}
