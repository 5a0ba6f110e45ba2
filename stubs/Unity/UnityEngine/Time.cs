// Stand-in for the Unity engine (UnityEngine.Time): frame time advanced by the frame loop in real elapsed time.
using System.Diagnostics;

namespace UnityEngine
{
  public static class Time
  {
    /// <summary>
    /// Starts when the class first initializes, so realtimeSinceStartup counts from about the first
    /// use of Time, not program start as in Unity.
    /// </summary>
    static readonly Stopwatch clock = Stopwatch.StartNew ();
    static double lastFrameReal = -1;

    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float unscaledTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static int frameCount { get; private set; }
    public static float timeScale { get; set; } = 1f;
    public static float maximumDeltaTime { get; set; } = 0.3333333f;

    public static float realtimeSinceStartup
    {
      get { return (float)clock.Elapsed.TotalSeconds; }
    }

    internal static void BeginFrame ()
    {
      double now = clock.Elapsed.TotalSeconds;
      float real = lastFrameReal < 0 ? 0f : (float)(now - lastFrameReal);
      lastFrameReal = now;
      if (real > maximumDeltaTime)
        real = maximumDeltaTime;
      unscaledDeltaTime = real;
      unscaledTime += real;
      deltaTime = real * timeScale;
      time += deltaTime;
      frameCount++;
    }

    internal static void Reset ()
    {
      lastFrameReal = -1;
      time = 0f;
      deltaTime = 0f;
      unscaledTime = 0f;
      unscaledDeltaTime = 0f;
      frameCount = 0;
      timeScale = 1f;
    }
  }
}
