// Stand-in for the Unity engine (UnityEngine.Light): keeps its settings; nothing is lit.
namespace UnityEngine
{
  public class Light : Behaviour
  {
    public LightType type { get; set; } = LightType.Point;
    public Color color { get; set; } = Color.white;
    public float intensity { get; set; } = 1f;
    public float range { get; set; } = 10f;
    public float spotAngle { get; set; } = 30f;
    public LightShadows shadows { get; set; }
    public float shadowStrength { get; set; } = 1f;
    public int cullingMask { get; set; } = -1;
  }
}
