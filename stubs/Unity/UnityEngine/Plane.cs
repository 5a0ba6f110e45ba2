// Stand-in for the Unity engine (UnityEngine.Plane).
namespace UnityEngine
{
  public struct Plane
  {
    Vector3 m_Normal;
    float m_Distance;

    public Plane (Vector3 inNormal, Vector3 inPoint)
    {
      m_Normal = inNormal.normalized;
      m_Distance = -Vector3.Dot (m_Normal, inPoint);
    }

    public Plane (Vector3 inNormal, float d)
    {
      m_Normal = inNormal.normalized;
      m_Distance = d;
    }

    public Plane (Vector3 a, Vector3 b, Vector3 c) : this (Vector3.Cross (b - a, c - a), a)
    {
    }

    public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
    public float distance { get { return m_Distance; } set { m_Distance = value; } }

    public void SetNormalAndPosition (Vector3 inNormal, Vector3 inPoint)
    {
      this = new Plane (inNormal, inPoint);
    }

    public float GetDistanceToPoint (Vector3 inPt)
    {
      return Vector3.Dot (m_Normal, inPt) + m_Distance;
    }

    public bool GetSide (Vector3 inPt)
    {
      return GetDistanceToPoint (inPt) > 0f;
    }

    public bool SameSide (Vector3 inPt0, Vector3 inPt1)
    {
      return GetSide (inPt0) == GetSide (inPt1);
    }

    public bool Raycast (Ray ray, out float enter)
    {
      float vdot = Vector3.Dot (ray.direction, m_Normal);
      float ndot = -Vector3.Dot (ray.origin, m_Normal) - m_Distance;
      if (Mathf.Approximately (vdot, 0f))
      {
        enter = 0f;
        return false;
      }
      enter = ndot / vdot;
      return enter > 0f;
    }
  }
}
