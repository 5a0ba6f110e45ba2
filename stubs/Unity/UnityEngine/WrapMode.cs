// Stand-in for the Unity engine (UnityEngine.WrapMode).
namespace UnityEngine
{
  public enum WrapMode
  {
    Default = 0,
    Loop = 2,
    PingPong = 4,
    ClampForever = 8
  }
}
