// Stand-in for the Unity engine (UnityEngine.PhysicMaterial).
namespace UnityEngine
{
  public class PhysicMaterial : Object
  {
  }
}
