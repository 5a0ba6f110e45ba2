// Stand-in for the Prime31 Google In-App Billing plugin (Android): GoogleIABManager, the events
// the plugin raises when the store answers. The store answers on a later frame, after the call
// that asked has returned, as the plugin's answers come back from Java.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIABManager
{
  public static event Action billingSupportedEvent;
  public static event Action<string> billingNotSupportedEvent;
  public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
  public static event Action<string> queryInventoryFailedEvent;
  public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
  public static event Action<string> purchaseFailedEvent;
  public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

  internal static void RaiseBillingSupported ()
  {
    Later(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
  }

  internal static void RaiseBillingNotSupported (string error)
  {
    Later(() => { if (billingNotSupportedEvent != null) billingNotSupportedEvent(error); });
  }

  internal static void RaiseQueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
  {
    Later(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); });
  }

  internal static void RaiseQueryInventoryFailed (string error)
  {
    Later(() => { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); });
  }

  internal static void RaisePurchaseCompleteAwaitingVerification (string signedData, string signature)
  {
    Later(() => { if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(signedData, signature); });
  }

  internal static void RaisePurchaseFailed (string error)
  {
    Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); });
  }

  static StoreAnswers answers;

  static void Later (Action answer)
  {
    if (answers == null)
    {
      GameObject go = new GameObject("GoogleIABManager");
      UnityEngine.Object.DontDestroyOnLoad(go);
      answers = go.AddComponent<StoreAnswers>();
    }
    answers.Pending.Enqueue(answer);
  }

  class StoreAnswers : MonoBehaviour
  {
    internal readonly Queue<Action> Pending = new Queue<Action>();

    void Update ()
    {
      while (Pending.Count > 0)
      {
        Pending.Dequeue()();
      }
    }
  }
}
