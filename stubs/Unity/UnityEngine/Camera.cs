// Stand-in for the Unity engine (UnityEngine.Camera): keeps its state; nothing is rendered.
namespace UnityEngine
{
  public class Camera : Behaviour
  {
  }
}
