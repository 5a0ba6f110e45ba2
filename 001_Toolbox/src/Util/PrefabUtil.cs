using System;
using Toolbox.Util.Resources;
using UnityEngine;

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
      GameObject instance = HBGResources.InstantiatePrefab(path);
      if (instance == null)
      {
        Debug.LogError("No prefab found at: " + path);
      }
      else
      {
        onLoaded(HBGResources.GetResult<T>(instance));
      }
      return LoadingStatus.COMPLETED_LOADING_STATUS("PrefabUtil:" + path);
    }
  }
}
