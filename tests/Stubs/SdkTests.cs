using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Stubs
{
  // The plugin SDK stand-ins: MiniJSON works; sign-in and billing never succeed on their own.
  public class SdkTests : IDisposable
  {
    public void Dispose ()
    {
      FB.TestSetLoggedIn(null);
      FB.Canvas.TestApprovePayments = false;
      GoogleIAB.TestBillingSupported = false;
    }

    [Fact]
    public void MiniJsonReadsAndWritesJson ()
    {
      Dictionary<string, object> data = Json.Deserialize("{\"id\":12,\"ok\":true,\"list\":[1.5,null,\"x\\\"y\"],\"sub\":{}}") as Dictionary<string, object>;

      Assert.Equal(12L, data["id"]);
      Assert.Equal(true, data["ok"]);
      Assert.Equal(new List<object> { 1.5, null, "x\"y" }, data["list"]);
      Assert.Empty((Dictionary<string, object>) data["sub"]);
      Assert.Equal("{\"id\":12,\"ok\":true,\"list\":[1.5,null,\"x\\\"y\"],\"sub\":{}}", Json.Serialize(data));
      Assert.Null(Json.Deserialize("{\"id\":"));
    }

    [Fact]
    public void FacebookLoginFailsUnlessATestLogsIn ()
    {
      FBResult result = null;
      FB.Init(() => FB.Login("email", r => result = r));
      Assert.False(FB.IsLoggedIn);
      Assert.NotNull(result.Error);

      FB.TestSetLoggedIn("token");
      FB.Login("email", r => result = r);
      Assert.True(FB.IsLoggedIn);
      Assert.Null(result.Error);
      Assert.Equal("token", FB.AccessToken);
    }

    [Fact]
    public void FacebookPaymentsAreCancelledUnlessATestApprovesThem ()
    {
      FBResult result = null;
      FB.Canvas.Pay("product", "purchaseitem", callback: r => result = r);
      Assert.NotNull(result.Error);

      FB.Canvas.TestApprovePayments = true;
      FB.Canvas.Pay("product", "purchaseitem", callback: r => result = r);
      Assert.Null(result.Error);
    }

    [Fact]
    public void GooglePurchasesFailUnlessATestApprovesOne ()
    {
      string failed = null;
      string verified = null;
      bool supported = false;
      Action<string> onFailed = reason => failed = reason;
      Action<string, string> onVerify = (data, signature) => verified = data + "|" + signature;
      Action onSupported = () => supported = true;
      GoogleIABManager.purchaseFailedEvent += onFailed;
      GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += onVerify;
      GoogleIABManager.billingSupportedEvent += onSupported;
      try
      {
        GoogleIAB.init("key");
        Assert.False(supported);
        GoogleIAB.purchaseProduct("diamonds");
        Assert.NotNull(failed);
        Assert.Null(verified);

        GoogleIAB.TestBillingSupported = true;
        GoogleIAB.TestApproveNextPurchase("{\"productId\":\"diamonds\"}", "sig");
        GoogleIAB.init("key");
        GoogleIAB.purchaseProduct("diamonds");
        Assert.True(supported);
        Assert.Equal("{\"productId\":\"diamonds\"}|sig", verified);
      }
      finally
      {
        GoogleIABManager.purchaseFailedEvent -= onFailed;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= onVerify;
        GoogleIABManager.billingSupportedEvent -= onSupported;
      }
    }
  }
}
