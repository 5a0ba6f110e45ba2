// Stand-in for the Unity engine (UnityEngine.Physics): rays against the active colliders' boxes; no simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public static class Physics
  {
    public const int DefaultRaycastLayers = -5;
    public const int IgnoreRaycastLayer = 4;
    public const int AllLayers = -1;

    public static Vector3 gravity { get; set; } = new Vector3 (0f, -9.81f, 0f);

    public static RaycastHit[] RaycastAll (Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      List<RaycastHit> hits = new List<RaycastHit> ();
      foreach (GameObject go in Engine.SceneObjects ())
      {
        if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
          continue;
        foreach (Collider c in go.GetComponents<Collider> ())
        {
          RaycastHit hit;
          if (c.Raycast (ray, out hit, distance))
            hits.Add (hit);
        }
      }
      return hits.OrderBy (h => h.distance).ToArray ();
    }

    public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      return RaycastAll (new Ray (origin, direction), distance, layerMask);
    }

    public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      RaycastHit[] hits = RaycastAll (ray, distance, layerMask);
      hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit ();
      return hits.Length > 0;
    }

    public static bool Raycast (Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      return RaycastAll (ray, distance, layerMask).Length > 0;
    }

    public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      return Raycast (new Ray (origin, direction), out hitInfo, distance, layerMask);
    }

    public static bool Raycast (Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
      return Raycast (new Ray (origin, direction), distance, layerMask);
    }

    public static bool Linecast (Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
    {
      return Raycast (start, end - start, Vector3.Distance (start, end), layerMask);
    }

    public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask = AllLayers)
    {
      return Engine.SceneObjects ()
        .Where (go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
        .SelectMany (go => go.GetComponents<Collider> ())
        .Where (c => c.enabled && (c.bounds.center - position).magnitude <= radius + c.bounds.extents.magnitude)
        .ToArray ();
    }

    public static void IgnoreCollision (Collider collider1, Collider collider2, bool ignore = true)
    {
    }

    public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
    {
    }
  }
}
