// Stand-in for the Unity engine (UnityEngine.AsyncOperation): a level load or unload that finishes at a frame's end.
namespace UnityEngine
{
  public class AsyncOperation : YieldInstruction
  {
    internal bool isDoneValue;
    internal float progressValue;

    public bool isDone { get { return isDoneValue; } }
    public float progress { get { return progressValue; } }
    public int priority { get; set; }
    public bool allowSceneActivation { get; set; } = true;
  }
}
