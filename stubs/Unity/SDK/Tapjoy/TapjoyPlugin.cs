// Stand-in for the Tapjoy Unity plugin (the pre-v11 TapjoyPlugin facade). There is no Tapjoy
// service here: a connect request reports failure; actions and the user id are only logged.
using System;
using UnityEngine;

public static class TapjoyPlugin
{
  public static event Action connectCallSucceeded;
  public static event Action connectCallFailed;

  public static void RequestTapjoyConnect (string appID, string secretKey)
  {
    Debug.Log("Tapjoy connect " + appID + " (stand-in: fails)");
    if (connectCallFailed != null) connectCallFailed();
  }

  public static void SetUserID (string userID)
  {
    Debug.Log("Tapjoy user id " + userID);
  }

  public static void ActionComplete (string actionID)
  {
    Debug.Log("Tapjoy action complete " + actionID);
  }
}
