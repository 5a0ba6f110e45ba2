// Stand-in for the Unity engine (UnityEngine.ParticleEmitter, legacy particles): keeps its settings; no particles.
namespace UnityEngine
{
  public class ParticleEmitter : Component
  {
    public bool enabled { get; set; } = true;
    public bool emit { get; set; } = true;
    public float minSize { get; set; } = 0.1f;
    public float maxSize { get; set; } = 0.1f;
    public float minEnergy { get; set; } = 3f;
    public float maxEnergy { get; set; } = 3f;
    public float minEmission { get; set; } = 50f;
    public float maxEmission { get; set; } = 50f;
    public Vector3 worldVelocity { get; set; }
    public Vector3 localVelocity { get; set; }
    public bool useWorldSpace { get; set; } = true;
    public int particleCount { get; private set; }

    public void Emit ()
    {
      particleCount += (int)((minEmission + maxEmission) * 0.5f);
    }

    public void Emit (int count)
    {
      particleCount += count;
    }

    public void ClearParticles ()
    {
      particleCount = 0;
    }
  }
}
