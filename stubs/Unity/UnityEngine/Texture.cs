// Stand-in for the Unity engine (UnityEngine.Texture): a blank texture; nothing is drawn.
namespace UnityEngine
{
  public class Texture : Object
  {
    public virtual int width { get; set; }
    public virtual int height { get; set; }
  }
}
