// Stand-in for the Unity engine (UnityEngine.Font): a blank font; nothing is drawn.
namespace UnityEngine
{
  public class Font : Object
  {
  }
}
