// Stand-in for the Unity engine (UnityEngine.Light): keeps its state; no physics or rendering.
namespace UnityEngine
{
  public class Light : Behaviour
  {
  }
}
