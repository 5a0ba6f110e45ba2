// Stand-in for the Unity engine (UnityEngine.Random).
namespace UnityEngine
{
  public static class Random
  {
    static System.Random rng = new System.Random ();
    static readonly object sync = new object ();

    public static int seed
    {
      set { lock (sync) rng = new System.Random (value); }
    }

    static double Next ()
    {
      lock (sync)
        return rng.NextDouble ();
    }

    // Inclusive of max, as Unity's float Range.
    public static float Range (float min, float max)
    {
      return min + (float)Next () * (max - min);
    }

    // Exclusive of max, as Unity's int Range.
    public static int Range (int min, int max)
    {
      if (max <= min)
        return min;
      lock (sync)
        return rng.Next (min, max);
    }

    public static float value { get { return (float)Next (); } }

    public static Vector3 insideUnitSphere
    {
      get
      {
        Vector3 v;
        do
          v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
        while (v.sqrMagnitude > 1f);
        return v;
      }
    }

    public static Vector2 insideUnitCircle
    {
      get
      {
        Vector2 v;
        do
          v = new Vector2 (Range (-1f, 1f), Range (-1f, 1f));
        while (v.sqrMagnitude > 1f);
        return v;
      }
    }

    public static Vector3 onUnitSphere { get { return insideUnitSphere.normalized; } }
    public static Quaternion rotation { get { return Quaternion.Euler (Range (0f, 360f), Range (0f, 360f), Range (0f, 360f)); } }
  }
}
