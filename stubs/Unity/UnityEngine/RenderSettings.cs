// Stand-in for the Unity engine (UnityEngine.RenderSettings): keeps the scene's render settings.
namespace UnityEngine
{
  public static class RenderSettings
  {
    public static Color ambientLight { get; set; } = new Color (0.2f, 0.2f, 0.2f, 1f);
    public static Material skybox { get; set; }
    public static bool fog { get; set; }
    public static Color fogColor { get; set; } = Color.gray;
    public static float fogDensity { get; set; } = 0.01f;
    public static float fogStartDistance { get; set; }
    public static float fogEndDistance { get; set; } = 300f;
    public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
  }
}
