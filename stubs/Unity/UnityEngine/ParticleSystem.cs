// Stand-in for the Unity engine (UnityEngine.ParticleSystem): keeps its state; no physics or rendering.
namespace UnityEngine
{
  public class ParticleSystem : Component
  {
  }
}
