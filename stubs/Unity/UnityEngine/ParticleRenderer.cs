// Stand-in for the Unity engine (UnityEngine.ParticleRenderer, legacy particles).
namespace UnityEngine
{
  public class ParticleRenderer : Renderer
  {
    public float lengthScale { get; set; } = 2f;
    public float velocityScale { get; set; }
    public float maxParticleSize { get; set; } = 0.25f;
  }
}
