// Stand-in for the Facebook SDK for Unity (the 2013-14 static FB facade). There is no Facebook
// here: the user is not logged in, login reports failure (cancelled), Graph API calls, feeds and
// payments fail. Only a test's own call (TestSetLoggedIn, TestPostFeeds) may change that.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public sealed class FB
{
  static string accessToken = "";

  public static bool IsLoggedIn { get { return !string.IsNullOrEmpty(accessToken); } }

  public static string AccessToken { get { return accessToken; } }

  // Test hook: a test logs in (with the access token it chooses) or out (null).
  public static void TestSetLoggedIn (string testAccessToken)
  {
    accessToken = testAccessToken ?? "";
  }

  public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
  {
    Debug.Log("FB.Init (stand-in: no Facebook connection)");
    if (onInitComplete != null) onInitComplete();
  }

  public static void Login (string scope = "", FacebookDelegate callback = null)
  {
    FBResult result;
    if (IsLoggedIn)
    {
      result = new FBResult("{\"is_logged_in\":true,\"access_token\":\"" + accessToken + "\"}");
    }
    else
    {
      result = new FBResult("{\"is_logged_in\":false,\"cancelled\":true}", "Login cancelled: Facebook sign-in is not available");
    }
    if (callback != null) callback(result);
  }

  public static void API (string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
  {
    Debug.Log("FB.API " + method + " " + query + " (stand-in: fails)");
    if (callback != null) callback(new FBResult("", IsLoggedIn ? "The Graph API is not reachable" : "Not logged in"));
  }

  public static void AppRequest (string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
  {
    Debug.Log("FB.AppRequest " + title + " (stand-in: cancelled)");
    if (callback != null) callback(new FBResult("{\"cancelled\":true}", "Request cancelled"));
  }

  // Test hook: only a test may let a signed-in user's wall posts through.
  public static bool TestPostFeeds = false;

  static int testPostCount = 0;

  public static void Feed (string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
  {
    FBResult result = TestPostFeeds && IsLoggedIn
      ? new FBResult("{\"id\":\"test_post_" + (++testPostCount) + "\"}")
      : new FBResult("{\"cancelled\":true}", "Feed dialog cancelled");
    Debug.Log("FB.Feed " + link + ": " + (result.Error ?? "posted"));
    if (callback != null) callback(result);
  }

  public sealed class Canvas
  {
    public static void Pay (string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
    {
      FBResult result = new FBResult("{\"error_code\":1383010,\"error_message\":\"User canceled the order.\"}", "User canceled the order.");
      Debug.Log("FB.Canvas.Pay " + product + ": " + result.Error);
      if (callback != null) callback(result);
    }
  }
}
