// Stand-in for the Unity engine (UnityEngine.Handheld): no device here; calls do nothing.
namespace UnityEngine
{
  public static class Handheld
  {
    public static bool use32BitDisplayBuffer { get; set; } = true;

    public static void Vibrate () { }
    public static bool PlayFullScreenMovie (string path) { return false; }
    public static bool PlayFullScreenMovie (string path, Color bgColor) { return false; }
    public static void StartActivityIndicator () { }
    public static void StopActivityIndicator () { }
    public static int GetActivityIndicatorStyle () { return -1; }
  }
}
