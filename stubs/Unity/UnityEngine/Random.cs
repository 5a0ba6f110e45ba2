// Stand-in for the Unity engine (UnityEngine.Random).
namespace UnityEngine
{
  public static class Random
  {
    static System.Random rng = new System.Random ();
    static readonly object sync = new object ();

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
  }
}
