// Stand-in for the Unity engine (UnityEngine.Coroutine): a running coroutine; yielding it waits for its end.
using System.Collections;

namespace UnityEngine
{
  public sealed class Coroutine : YieldInstruction
  {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    internal object waitFor;      // what the last yield returned
    internal float resumeTime;    // for WaitForSeconds
    internal int resumeFrame;     // for yield null / 0

    internal Coroutine ()
    {
    }
  }
}
