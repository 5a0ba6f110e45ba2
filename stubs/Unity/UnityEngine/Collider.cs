// Stand-in for the Unity engine (UnityEngine.Collider): keeps its state; rays hit the collider's box
// (see BoxCollider); there is no simulation.
namespace UnityEngine
{
  public class Collider : Component
  {
    public bool enabled { get; set; } = true;
    public PhysicMaterial sharedMaterial { get; set; }

    // Local-space box tested by rays; none for a plain collider.
    internal virtual bool LocalBox (out Vector3 center, out Vector3 size)
    {
      center = Vector3.zero;
      size = Vector3.zero;
      return false;
    }

    public bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
    {
      hitInfo = new RaycastHit ();
      Vector3 c, s;
      if (!enabled || !LocalBox (out c, out s))
        return false;
      Transform t = transform;
      Vector3 o = t.InverseTransformPoint (ray.origin);
      Vector3 far = t.InverseTransformPoint (ray.origin + ray.direction);
      Ray local = new Ray (o, far - o);
      float d;
      if (!new Bounds (c, s).IntersectRay (local, out d) || d < 0f)
        return false;
      if (Vector3.Distance (ray.origin, t.TransformPoint (local.GetPoint (d))) > distance)
        return false;
      hitInfo = new RaycastHit { collider = this };
      return true;
    }
  }
}
