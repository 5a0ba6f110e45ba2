// Stand-in for the GameAnalytics Unity SDK: GA_Queue, the queue of events waiting to be sent.
// The stand-in logs every event; nothing is sent.
// ForceSubmit with QUITONSUBMIT set quits the application, as the SDK does once its submit is
// done; that quit is not cancelled again.
using UnityEngine;

public static class GA_Queue
{
  public static bool QUITONSUBMIT = false;

  static int pending = 0;

  public static void AddItem (string item)
  {
    pending++;
    Debug.Log("GA " + item);
  }

  public static void ForceSubmit ()
  {
    Debug.Log("GA submit of " + pending + " event(s) (stand-in: not sent)");
    pending = 0;
    if (QUITONSUBMIT)
    {
      QUITONSUBMIT = false;
      Application.Quit();
      Engine.quitUncancellable = true;
    }
  }
}
