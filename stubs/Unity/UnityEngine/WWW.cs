// Stand-in for the Unity engine (UnityEngine.WWW): an HTTP GET on a background task.
using System;

namespace UnityEngine
{
  public class WWW : IDisposable
  {
    public bool isDone { get; private set; }

    public void Dispose ()
    {
    }
  }
}
