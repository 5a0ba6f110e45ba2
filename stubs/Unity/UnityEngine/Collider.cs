// Stand-in for the Unity engine (UnityEngine.Collider): keeps its state; rays hit the collider's box
// (see BoxCollider/SphereCollider); there is no simulation.
namespace UnityEngine
{
  public class Collider : Component
  {
    public bool enabled { get; set; } = true;
    public bool isTrigger { get; set; }
    public PhysicMaterial material { get; set; }
    public PhysicMaterial sharedMaterial { get; set; }

    public Rigidbody attachedRigidbody
    {
      get { return (object)gameObject == null ? null : gameObject.GetComponentInParent<Rigidbody> (); }
    }

    // Local-space box tested by rays; none for a plain collider.
    internal virtual bool LocalBox (out Vector3 center, out Vector3 size)
    {
      center = Vector3.zero;
      size = Vector3.zero;
      return false;
    }

    public Bounds bounds
    {
      get
      {
        Vector3 c, s;
        if (!LocalBox (out c, out s))
          return new Bounds (transform.position, Vector3.zero);
        Bounds b = new Bounds (transform.TransformPoint (c), Vector3.zero);
        for (int i = 0; i < 8; i++)
          b.Encapsulate (transform.TransformPoint (c + Vector3.Scale (s * 0.5f, new Vector3 ((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
        return b;
      }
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
      Vector3 point = t.TransformPoint (local.GetPoint (d));
      float worldDistance = Vector3.Distance (ray.origin, point);
      if (worldDistance > distance)
        return false;
      hitInfo = new RaycastHit { point = point, distance = worldDistance, collider = this, normal = -ray.direction };
      return true;
    }
  }
}
