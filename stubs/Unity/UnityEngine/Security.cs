// Stand-in for the Unity engine (UnityEngine.Security): there is no web player sandbox, so socket policies
// are always granted.
namespace UnityEngine
{
  public sealed class Security
  {
    public static bool PrefetchSocketPolicy (string ip, int atPort)
    {
      return true;
    }
  }
}
