// Stand-in for the Prime31 Google In-App Billing plugin (Android): GoogleIABManager, the events
// the plugin raises when the store answers.
using System;
using System.Collections.Generic;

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
    if (billingSupportedEvent != null) billingSupportedEvent();
  }

  internal static void RaiseBillingNotSupported (string error)
  {
    if (billingNotSupportedEvent != null) billingNotSupportedEvent(error);
  }

  internal static void RaiseQueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
  {
    if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
  }

  internal static void RaiseQueryInventoryFailed (string error)
  {
    if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
  }

  internal static void RaisePurchaseCompleteAwaitingVerification (string signedData, string signature)
  {
    if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(signedData, signature);
  }

  internal static void RaisePurchaseFailed (string error)
  {
    if (purchaseFailedEvent != null) purchaseFailedEvent(error);
  }
}
