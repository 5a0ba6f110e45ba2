// Stand-in for the Unity engine (UnityEngine.WaitForFixedUpdate): resumes a coroutine at the next fixed update.
namespace UnityEngine
{
  public sealed class WaitForFixedUpdate : YieldInstruction
  {
  }
}
