// Stand-in for the Unity engine (UnityEngine.RenderSettings): keeps the scene's render settings.
namespace UnityEngine
{
  public static class RenderSettings
  {
    public static Color ambientLight { get; set; } = new Color (0.2f, 0.2f, 0.2f, 1f);
    public static Material skybox { get; set; }
  }
}
