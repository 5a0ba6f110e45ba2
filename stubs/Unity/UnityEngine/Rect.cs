// Stand-in for the Unity engine (UnityEngine.Rect).
using System;
using System.Globalization;

namespace UnityEngine
{
  [Serializable]
  public struct Rect
  {
    float m_XMin;
    float m_YMin;
    float m_Width;
    float m_Height;

    public Rect (float left, float top, float width, float height)
    {
      m_XMin = left;
      m_YMin = top;
      m_Width = width;
      m_Height = height;
    }

    public float x { get { return m_XMin; } set { m_XMin = value; } }
    public float y { get { return m_YMin; } set { m_YMin = value; } }
    public float width { get { return m_Width; } set { m_Width = value; } }
    public float height { get { return m_Height; } set { m_Height = value; } }

    public static bool operator == (Rect lhs, Rect rhs)
    {
      return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height;
    }

    public static bool operator != (Rect lhs, Rect rhs) { return !(lhs == rhs); }
    public override bool Equals (object other) { return other is Rect && this == (Rect)other; }
    public override int GetHashCode () { return x.GetHashCode () ^ (width.GetHashCode () << 2) ^ (y.GetHashCode () >> 2) ^ (height.GetHashCode () >> 1); }
    public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
  }
}
