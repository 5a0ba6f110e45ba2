// Stand-in for the Unity engine (UnityEngine.Input): no device input; the host may set the state.
namespace UnityEngine
{
  public static class Input
  {
    internal static void Reset ()
    {
    }
  }
}
