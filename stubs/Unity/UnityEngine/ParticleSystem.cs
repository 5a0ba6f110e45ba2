// Stand-in for the Unity engine (UnityEngine.ParticleSystem, Shuriken): keeps its settings and play state;
// no particles are simulated.
namespace UnityEngine
{
  public class ParticleSystem : Component
  {
    bool playing;
    bool paused;
    float playStart;

    public float duration { get; set; } = 5f;
    public bool loop { get; set; } = true;
    public bool playOnAwake { get; set; } = true;
    public float startDelay { get; set; }
    public float startLifetime { get; set; } = 5f;
    public float startSpeed { get; set; } = 5f;
    public float startSize { get; set; } = 1f;
    public float startRotation { get; set; }
    public Color startColor { get; set; } = Color.white;
    public float gravityModifier { get; set; }
    public float emissionRate { get; set; } = 10f;
    public bool enableEmission { get; set; } = true;
    public float playbackSpeed { get; set; } = 1f;
    public int maxParticles { get; set; } = 1000;
    public ParticleSystemSimulationSpace simulationSpace { get; set; }
    public int particleCount { get; private set; }

    public float time
    {
      get { return playing ? Time.time - playStart : 0f; }
      set { playStart = Time.time - value; }
    }

    public bool isPlaying
    {
      get { return playing && !paused && (loop || Time.time - playStart < duration + startDelay + startLifetime); }
    }

    public bool isPaused { get { return paused; } }
    public bool isStopped { get { return !isPlaying && !paused; } }

    ParticleSystem[] Systems (bool withChildren)
    {
      return withChildren ? GetComponentsInChildren<ParticleSystem> () : new[] { this };
    }

    public void Play () { Play (true); }

    public void Play (bool withChildren)
    {
      foreach (ParticleSystem p in Systems (withChildren))
      {
        if (!p.paused || !p.playing)
          p.playStart = Time.time;
        p.playing = true;
        p.paused = false;
      }
    }

    public void Stop () { Stop (true); }

    public void Stop (bool withChildren)
    {
      foreach (ParticleSystem p in Systems (withChildren))
      {
        p.playing = false;
        p.paused = false;
      }
    }

    public void Pause () { Pause (true); }

    public void Pause (bool withChildren)
    {
      foreach (ParticleSystem p in Systems (withChildren))
        p.paused = true;
    }

    public void Clear () { Clear (true); }

    public void Clear (bool withChildren)
    {
      foreach (ParticleSystem p in Systems (withChildren))
        p.particleCount = 0;
    }

    public bool IsAlive () { return IsAlive (true); }

    public bool IsAlive (bool withChildren)
    {
      foreach (ParticleSystem p in Systems (withChildren))
        if (p.isPlaying)
          return true;
      return false;
    }

    public void Emit (int count)
    {
      particleCount = Mathf.Min (maxParticles, particleCount + count);
    }

    public void Simulate (float t)
    {
    }

    public void Simulate (float t, bool withChildren)
    {
    }

    public void Simulate (float t, bool withChildren, bool restart)
    {
    }
  }
}
