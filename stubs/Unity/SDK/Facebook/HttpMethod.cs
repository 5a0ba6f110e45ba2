// Stand-in for the Facebook SDK for Unity: Facebook.HttpMethod, the verb of an FB.API call.
namespace Facebook
{
  public enum HttpMethod
  {
    GET,
    POST,
    DELETE,
  }
}
