// Stand-in for the Unity engine (UnityEngine.Shader): a named shader; nothing is drawn.
namespace UnityEngine
{
  public class Shader : Object
  {
    public static Shader Find (string name)
    {
      return new Shader { name = name };
    }

    public bool isSupported { get { return true; } }

    public static int PropertyToID (string name)
    {
      return name.GetHashCode ();
    }
  }
}
