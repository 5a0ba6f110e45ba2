// Stand-in for the Unity engine (UnityEngine.Screen): a screen of the size the host sets (default 1024x768).
namespace UnityEngine
{
  public static class Screen
  {
    internal static int widthValue = 1024;
    internal static int heightValue = 768;

    public static int width { get { return widthValue; } }
    public static int height { get { return heightValue; } }
    public static float dpi { get; set; } = 96f;
    public static bool fullScreen { get; set; }
    public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    public static bool autorotateToPortrait { get; set; }
    public static bool autorotateToPortraitUpsideDown { get; set; }
    public static bool autorotateToLandscapeLeft { get; set; } = true;
    public static bool autorotateToLandscapeRight { get; set; } = true;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    public static bool showCursor { get; set; } = true;
    public static bool lockCursor { get; set; }

    public static Resolution currentResolution
    {
      get { return new Resolution { width = widthValue, height = heightValue, refreshRate = 60 }; }
    }

    public static Resolution[] resolutions
    {
      get { return new[] { currentResolution }; }
    }

    public static void SetResolution (int width, int height, bool fullscreen)
    {
      widthValue = width;
      heightValue = height;
      fullScreen = fullscreen;
    }

    public static void SetResolution (int width, int height, bool fullscreen, int preferredRefreshRate)
    {
      SetResolution (width, height, fullscreen);
    }
  }
}
