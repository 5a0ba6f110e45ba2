// Stand-in for the Unity engine (UnityEngine.Bounds): an axis-aligned box.
namespace UnityEngine
{
  /// <summary>
  /// Has no center, size, extents, Contains or Encapsulate members, which Unity's Bounds offers.
  /// </summary>
  public struct Bounds
  {
    Vector3 m_Center;
    Vector3 m_Extents;

    public Bounds (Vector3 center, Vector3 size)
    {
      m_Center = center;
      m_Extents = size * 0.5f;
    }

    public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax (value, max); } }
    public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax (min, value); } }

    public void SetMinMax (Vector3 min, Vector3 max)
    {
      m_Extents = (max - min) * 0.5f;
      m_Center = min + m_Extents;
    }

    public bool IntersectRay (Ray ray, out float distance)
    {
      float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
      Vector3 a = min, b = max;
      for (int i = 0; i < 3; i++)
      {
        float o = ray.origin[i], dir = ray.direction[i];
        if (Mathf.Abs (dir) < 1E-08f)
        {
          if (o < a[i] || o > b[i])
          {
            distance = 0f;
            return false;
          }
          continue;
        }
        float t1 = (a[i] - o) / dir, t2 = (b[i] - o) / dir;
        if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
        tmin = Mathf.Max (tmin, t1);
        tmax = Mathf.Min (tmax, t2);
      }
      distance = tmin < 0f ? tmax : tmin;
      return tmax >= Mathf.Max (tmin, 0f);
    }

    public override string ToString () { return "Center: " + m_Center + ", Extents: " + m_Extents; }
  }
}
