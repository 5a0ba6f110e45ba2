// Stand-in for the Unity engine (UnityEngine.TextureWrapMode).
namespace UnityEngine
{
  public enum TextureWrapMode
  {
    Repeat = 0,
    Clamp = 1
  }
}
