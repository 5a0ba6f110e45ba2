// Stand-in for the Unity engine (UnityEngine.Shader): a named shader; nothing is drawn.
namespace UnityEngine
{
  public class Shader : Object
  {
  }
}
