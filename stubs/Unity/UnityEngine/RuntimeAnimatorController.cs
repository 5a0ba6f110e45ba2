// Stand-in for the Unity engine (UnityEngine.RuntimeAnimatorController).
namespace UnityEngine
{
  public class RuntimeAnimatorController : Object
  {
  }
}
