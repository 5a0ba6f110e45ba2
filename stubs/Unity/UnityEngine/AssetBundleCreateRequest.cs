// Stand-in for the Unity engine (UnityEngine.AssetBundleCreateRequest): already complete when returned.
namespace UnityEngine
{
  public class AssetBundleCreateRequest : AsyncOperation
  {
    internal AssetBundleCreateRequest (AssetBundle bundle)
    {
      assetBundle = bundle;
      isDoneValue = true;
      progressValue = 1f;
    }

    public AssetBundle assetBundle { get; private set; }
  }
}
