// Stand-in for the Unity engine (UnityEngine.Vector3).
using System;
using System.Globalization;

namespace UnityEngine
{
  [Serializable]
  public struct Vector3
  {
    public const float kEpsilon = 1E-05f;
    public float x;
    public float y;
    public float z;

    public Vector3 (float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public Vector3 (float x, float y)
    {
      this.x = x;
      this.y = y;
      z = 0f;
    }

    public float this[int index]
    {
      get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException (); }
      set
      {
        if (index == 0) x = value;
        else if (index == 1) y = value;
        else if (index == 2) z = value;
        else throw new IndexOutOfRangeException ();
      }
    }

    public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
    public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
    public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
    public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
    public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }

    public float magnitude { get { return Mathf.Sqrt (x * x + y * y + z * z); } }
    public float sqrMagnitude { get { return x * x + y * y + z * z; } }

    public Vector3 normalized { get { return Normalize (this); } }

    public static Vector3 Normalize (Vector3 value)
    {
      float m = value.magnitude;
      return m > kEpsilon ? value / m : zero;
    }

    public static Vector3 Lerp (Vector3 from, Vector3 to, float t)
    {
      t = Mathf.Clamp01 (t);
      return new Vector3 (from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
    }

    public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
    public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

    public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
    public static bool operator == (Vector3 lhs, Vector3 rhs) { return (lhs - rhs).sqrMagnitude < 9.99999944E-11f; }
    public static bool operator != (Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }

    public override bool Equals (object other)
    {
      if (!(other is Vector3)) return false;
      Vector3 v = (Vector3)other;
      return x.Equals (v.x) && y.Equals (v.y) && z.Equals (v.z);
    }

    public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2); }
    public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
  }
}
