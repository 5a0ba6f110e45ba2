// Stand-in for the Unity engine (UnityEngine.Renderer): keeps its state; nothing is drawn.
namespace UnityEngine
{
  public class Renderer : Component
  {
    public bool enabled { get; set; } = true;
  }
}
