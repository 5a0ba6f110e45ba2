// Stand-in for the Unity engine (UnityEngine.PhysicMaterial).
namespace UnityEngine
{
  public class PhysicMaterial : Object
  {
    public float dynamicFriction { get; set; } = 0.6f;
    public float staticFriction { get; set; } = 0.6f;
    public float bounciness { get; set; }
  }
}
