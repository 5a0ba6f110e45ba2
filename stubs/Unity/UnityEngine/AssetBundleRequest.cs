// Stand-in for the Unity engine (UnityEngine.AssetBundleRequest): already complete when returned.
namespace UnityEngine
{
  public class AssetBundleRequest : AsyncOperation
  {
    internal AssetBundleRequest (Object asset)
    {
      this.asset = asset;
      isDoneValue = true;
      progressValue = 1f;
    }

    public Object asset { get; private set; }
  }
}
