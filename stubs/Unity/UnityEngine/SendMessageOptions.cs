// Stand-in for the Unity engine (UnityEngine.SendMessageOptions).
namespace UnityEngine
{
  public enum SendMessageOptions
  {
    RequireReceiver = 0,
    DontRequireReceiver = 1
  }
}
