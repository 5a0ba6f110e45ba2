// Stand-in for the Unity engine (UnityEngine.ParticleAnimator, legacy particles).
namespace UnityEngine
{
  public class ParticleAnimator : Component
  {
    public bool autodestruct { get; set; }
    public bool doesAnimateColor { get; set; } = true;
    public Color[] colorAnimation { get; set; } = new Color[5];
    public Vector3 force { get; set; }
    public float damping { get; set; } = 1f;
  }
}
