// Stand-in for the Unity engine (UnityEngine.RenderTexture): keeps its size and format; nothing is rendered.
namespace UnityEngine
{
  public class RenderTexture : Texture
  {
    bool created;

    public RenderTexture (int width, int height, int depth) : this (width, height, depth, RenderTextureFormat.Default)
    {
    }

    public RenderTexture (int width, int height, int depth, RenderTextureFormat format)
    {
      this.width = width;
      this.height = height;
      this.depth = depth;
      this.format = format;
    }

    public int depth { get; set; }
    public RenderTextureFormat format { get; set; }
    public bool isPowerOfTwo { get; set; }
    public int antiAliasing { get; set; } = 1;
    public bool useMipMap { get; set; }

    public static RenderTexture active { get; set; }

    public bool Create ()
    {
      created = true;
      return true;
    }

    public void Release ()
    {
      created = false;
    }

    public bool IsCreated ()
    {
      return created;
    }

    public static RenderTexture GetTemporary (int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
    {
      return new RenderTexture (width, height, depthBuffer, format);
    }

    public static void ReleaseTemporary (RenderTexture temp)
    {
    }
  }
}
