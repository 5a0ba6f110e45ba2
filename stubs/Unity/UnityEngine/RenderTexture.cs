// Stand-in for the Unity engine (UnityEngine.RenderTexture): keeps its size; nothing is rendered.
namespace UnityEngine
{
  public class RenderTexture : Texture
  {
    public RenderTexture (int width, int height, int depth, RenderTextureFormat format)
    {
      this.width = width;
      this.height = height;
    }
  }
}
