// Stand-in for the Unity engine (UnityEngine.Quaternion): rotations (Unity's ZXY Euler order, degrees).
using System;
using System.Globalization;

namespace UnityEngine
{
  [Serializable]
  public struct Quaternion
  {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion (float x, float y, float z, float w)
    {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

    public Vector3 eulerAngles
    {
      get { return ToEuler (this); }
      set { this = Euler (value); }
    }

    public void SetLookRotation (Vector3 view) { this = LookRotation (view); }

    public static Quaternion Euler (float x, float y, float z)
    {
      return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
    }

    public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

    public static Quaternion AngleAxis (float angle, Vector3 axis)
    {
      axis = axis.normalized;
      float half = angle * Mathf.Deg2Rad * 0.5f;
      float s = Mathf.Sin (half);
      return new Quaternion (axis.x * s, axis.y * s, axis.z * s, Mathf.Cos (half));
    }

    static Vector3 ToEuler (Quaternion q)
    {
      // Inverse of Euler() above (rotation order Z, then X, then Y).
      float sinX = 2f * (q.w * q.x - q.y * q.z);
      sinX = Mathf.Clamp (sinX, -1f, 1f);
      float ex = Mathf.Asin (sinX);
      float ey, ez;
      if (Mathf.Abs (sinX) < 0.9999f)
      {
        ey = Mathf.Atan2 (2f * (q.w * q.y + q.x * q.z), 1f - 2f * (q.x * q.x + q.y * q.y));
        ez = Mathf.Atan2 (2f * (q.w * q.z + q.x * q.y), 1f - 2f * (q.x * q.x + q.z * q.z));
      }
      else
      {
        ey = Mathf.Atan2 (-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
        ez = 0f;
      }
      return new Vector3 (Wrap (ex * Mathf.Rad2Deg), Wrap (ey * Mathf.Rad2Deg), Wrap (ez * Mathf.Rad2Deg));
    }

    static float Wrap (float a)
    {
      a = Mathf.Repeat (a, 360f);
      return a >= 359.9999f ? 0f : a;
    }

    public static Quaternion LookRotation (Vector3 forward)
    {
      return LookRotation (forward, Vector3.up);
    }

    public static Quaternion LookRotation (Vector3 forward, Vector3 upwards)
    {
      forward = forward.normalized;
      // A zero forward gives identity silently here, while Unity also logs that the look rotation
      // viewing vector is zero.
      if (forward.sqrMagnitude < 1E-10f)
        return identity;
      Vector3 right = Vector3.Cross (upwards, forward).normalized;
      if (right.sqrMagnitude < 1E-10f)
        right = Vector3.Cross (Vector3.forward, forward).normalized;
      if (right.sqrMagnitude < 1E-10f)
        right = Vector3.right;
      Vector3 up = Vector3.Cross (forward, right);
      float m00 = right.x, m01 = up.x, m02 = forward.x;
      float m10 = right.y, m11 = up.y, m12 = forward.y;
      float m20 = right.z, m21 = up.z, m22 = forward.z;
      float trace = m00 + m11 + m22;
      Quaternion q;
      if (trace > 0f)
      {
        float s = Mathf.Sqrt (trace + 1f) * 2f;
        q = new Quaternion ((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
      }
      else if (m00 > m11 && m00 > m22)
      {
        float s = Mathf.Sqrt (1f + m00 - m11 - m22) * 2f;
        q = new Quaternion (0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
      }
      else if (m11 > m22)
      {
        float s = Mathf.Sqrt (1f + m11 - m00 - m22) * 2f;
        q = new Quaternion ((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
      }
      else
      {
        float s = Mathf.Sqrt (1f + m22 - m00 - m11) * 2f;
        q = new Quaternion ((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
      }
      return Normalize (q);
    }

    static Quaternion Normalize (Quaternion q)
    {
      float m = Mathf.Sqrt (Dot (q, q));
      return m < 1E-10f ? identity : new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

    public static Quaternion Inverse (Quaternion q)
    {
      float n = Dot (q, q);
      return n < 1E-10f ? identity : new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    public static Quaternion Lerp (Quaternion from, Quaternion to, float t)
    {
      return LerpUnclamped (from, to, Mathf.Clamp01 (t));
    }

    public static Quaternion LerpUnclamped (Quaternion from, Quaternion to, float t)
    {
      if (Dot (from, to) < 0f)
        to = new Quaternion (-to.x, -to.y, -to.z, -to.w);
      return Normalize (new Quaternion (from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t, from.w + (to.w - from.w) * t));
    }

    public static Quaternion Slerp (Quaternion from, Quaternion to, float t)
    {
      t = Mathf.Clamp01 (t);
      float d = Dot (from, to);
      if (d < 0f)
      {
        to = new Quaternion (-to.x, -to.y, -to.z, -to.w);
        d = -d;
      }
      if (d > 0.9995f)
        return LerpUnclamped (from, to, t);
      float theta = Mathf.Acos (d);
      float s = Mathf.Sin (theta);
      float a = Mathf.Sin ((1f - t) * theta) / s;
      float b = Mathf.Sin (t * theta) / s;
      return new Quaternion (from.x * a + to.x * b, from.y * a + to.y * b, from.z * a + to.z * b, from.w * a + to.w * b);
    }

    public static Quaternion operator * (Quaternion a, Quaternion b)
    {
      return new Quaternion (
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator * (Quaternion q, Vector3 v)
    {
      float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
      float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
      float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
      float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
      return new Vector3 (
        (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
        (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
        (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
    }

    /// <summary>
    /// Only exact component equality exists here, while Unity also defines == and != as true when
    /// the dot product is within a small tolerance of one.
    /// </summary>
    public override bool Equals (object other)
    {
      if (!(other is Quaternion)) return false;
      Quaternion q = (Quaternion)other;
      return x.Equals (q.x) && y.Equals (q.y) && z.Equals (q.z) && w.Equals (q.w);
    }

    public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2) ^ (w.GetHashCode () >> 1); }
    public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
  }
}
