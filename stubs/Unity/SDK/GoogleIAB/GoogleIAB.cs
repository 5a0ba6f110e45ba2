// Stand-in for the Prime31 Google In-App Billing plugin (Android): GoogleIAB, the calls into the
// store. There is no Play store here: billing is not supported, the inventory is empty and a
// purchase fails (GoogleIABManager events). Only a test's own call may change that:
// TestBillingSupported makes init report billing as supported, and TestApproveNextPurchase lets
// the next purchase complete with the signed data and signature the test gives.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
  public static bool TestBillingSupported = false;

  static string testSignedData;
  static string testSignature;

  public static void TestApproveNextPurchase (string signedData, string signature)
  {
    testSignedData = signedData;
    testSignature = signature;
  }

  public static void enableLogging (bool shouldEnable)
  {
  }

  public static void setAutoVerifySignatures (bool shouldVerify)
  {
  }

  public static void init (string publicKey)
  {
    if (TestBillingSupported) GoogleIABManager.RaiseBillingSupported();
    else GoogleIABManager.RaiseBillingNotSupported("Google Play billing is not available");
  }

  public static void unbindService ()
  {
  }

  public static void queryInventory (string[] skus)
  {
    if (TestBillingSupported) GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
    else GoogleIABManager.RaiseQueryInventoryFailed("Google Play billing is not available");
  }

  public static void purchaseProduct (string sku)
  {
    Debug.Log("GoogleIAB purchase " + sku);
    if (TestBillingSupported && testSignedData != null)
    {
      string signedData = testSignedData;
      string signature = testSignature;
      testSignedData = null;
      testSignature = null;
      GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(signedData, signature);
    }
    else
    {
      GoogleIABManager.RaisePurchaseFailed("User cancelled the purchase");
    }
  }

  public static void consumeProduct (string sku)
  {
    Debug.Log("GoogleIAB consume " + sku + " (stand-in: nothing owned)");
  }

  public static void consumeProducts (string[] skus)
  {
    foreach (string sku in skus) consumeProduct(sku);
  }
}
