// Stand-in for the Unity engine (UnityEngine.AsyncOperation): Resources.UnloadUnusedAssets' unload, done at once.
namespace UnityEngine
{
  public class AsyncOperation : YieldInstruction
  {
    internal bool isDoneValue;

    public bool isDone { get { return isDoneValue; } }
  }
}
