// Stand-in for the Unity engine (UnityEngine.KeyCode).
namespace UnityEngine
{
  public enum KeyCode
  {
    Clear = 12,
    Escape = 27,
    G = 103,
    L = 108
  }
}
