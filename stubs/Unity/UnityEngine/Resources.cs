// Stand-in for the Unity engine (UnityEngine.Resources): loads assets from the resources folder.
namespace UnityEngine
{
  public static class Resources
  {
    internal static string Root { get; set; }

    internal static void ClearCache ()
    {
    }
  }
}
