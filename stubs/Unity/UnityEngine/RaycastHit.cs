// Stand-in for the Unity engine (UnityEngine.RaycastHit).
namespace UnityEngine
{
  public struct RaycastHit
  {
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
    public float distance { get; set; }
    public Collider collider { get; internal set; }
    public Vector2 textureCoord { get { return Vector2.zero; } }

    public Transform transform
    {
      get { return (object)collider == null ? null : collider.transform; }
    }

    public Rigidbody rigidbody
    {
      get { return (object)collider == null ? null : collider.attachedRigidbody; }
    }
  }
}
