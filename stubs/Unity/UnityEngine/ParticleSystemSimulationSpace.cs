// Stand-in for the Unity engine (UnityEngine.ParticleSystemSimulationSpace).
namespace UnityEngine
{
  public enum ParticleSystemSimulationSpace
  {
    Local = 0,
    World = 1
  }
}
