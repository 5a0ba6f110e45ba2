// Stand-in for the Unity engine (UnityEngine.Screen): a fixed-size screen set by the host.
namespace UnityEngine
{
  public static class Screen
  {
    internal static int widthValue = 1024;
    internal static int heightValue = 768;

    public static int width { get { return widthValue; } }
    public static int height { get { return heightValue; } }
  }
}
