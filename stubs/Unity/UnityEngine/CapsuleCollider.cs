// Stand-in for the Unity engine (UnityEngine.CapsuleCollider): rays test its bounding box.
namespace UnityEngine
{
  public class CapsuleCollider : Collider
  {
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2f;
    public int direction { get; set; } = 1;

    internal override bool LocalBox (out Vector3 c, out Vector3 s)
    {
      c = center;
      s = Vector3.one * radius * 2f;
      s[direction] = Mathf.Max (height, radius * 2f);
      return true;
    }
  }
}
