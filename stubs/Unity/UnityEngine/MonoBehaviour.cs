// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): script base with coroutines.
using System.Collections;

namespace UnityEngine
{
  public class MonoBehaviour : Behaviour
  {
    internal bool awoken;
    internal bool enableCalled;
    internal bool started;

    public Coroutine StartCoroutine (IEnumerator routine)
    {
      return Coroutines.Start (this, routine);
    }
  }
}
