// Stand-in for the Unity engine (UnityEngine.Screen): a screen of 1024x768.
namespace UnityEngine
{
  public static class Screen
  {
    internal static int widthValue = 1024;
    internal static int heightValue = 768;

    public static int width { get { return widthValue; } }
    public static int height { get { return heightValue; } }
    public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    public static bool autorotateToLandscapeLeft { get; set; } = true;
    public static bool autorotateToLandscapeRight { get; set; } = true;
    /// <summary>
    /// Only stored here; Unity also applies it to the device's screen dimming.
    /// </summary>
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
  }
}
