// Stand-in for the Unity engine (UnityEngine.RenderTextureFormat).
namespace UnityEngine
{
  public enum RenderTextureFormat
  {
    RGB565 = 4
  }
}
