// Stand-in for the Unity engine (UnityEngine.WaitForSeconds): resumes a coroutine after scaled time.
namespace UnityEngine
{
  public sealed class WaitForSeconds : YieldInstruction
  {
    internal float seconds;

    public WaitForSeconds (float seconds)
    {
      this.seconds = seconds;
    }
  }
}
