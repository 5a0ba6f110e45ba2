using System;
using Toolbox.Util.Resources;

namespace Toolbox.Util
{
  /// <summary>
  /// Instantiates a prefab by path, found as HBGResources finds it, for code that has no
  /// resources service at hand. The load happens at once.
  /// </summary>
  public static class PrefabUtil
  {
    public static LoadingStatus Instantiate<T> (string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
      HBGResources.InstantiateNow(path, onLoaded);
      return LoadingStatus.COMPLETED_LOADING_STATUS("PrefabUtil:" + path);
    }
  }
}
