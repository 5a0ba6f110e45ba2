// Stand-in for the Unity engine (UnityEngine.LightShadows).
namespace UnityEngine
{
  public enum LightShadows
  {
    None = 0,
    Hard = 1,
    Soft = 2
  }
}
