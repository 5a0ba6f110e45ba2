using System;
using System.Collections;
using System.IO;
using Mech.GameData;
using Mech.Util;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using UnityEngine;

namespace Toolbox.Util.Resources
{
  /// <summary>
  /// Loads a prefab by its path below the Resources folder, instantiates it and hands back the new
  /// object or its T component. With asset bundle loading, a prefab the patcher has put in the cache
  /// folder as "path.unity3d" is taken from there; any other comes from Resources.
  /// </summary>
  public class HBGResources
  {
    private const string ASSET_BUNDLE_EXTENSION = ".unity3d";

    [Inject]
    private MonoBehaviourWrapper monoBehaviourWrapper;

    /// <summary>
    /// onLoaded runs on a later frame, before the returned status completes. A path with no prefab
    /// is logged and completes the status without a call.
    /// </summary>
    public LoadingStatus Instantiate<T> (string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
      LoadingStatus loadingStatus = new LoadingStatus("HBGResources:" + path);
      monoBehaviourWrapper.StartCoroutine(InstantiateNextFrame(path, onLoaded, loadingStatus));
      return loadingStatus;
    }

    private IEnumerator InstantiateNextFrame<T> (string path, Action<T> onLoaded, LoadingStatus loadingStatus) where T : UnityEngine.Object
    {
      // Like an asset bundle load, the object arrives later, so callers can chain the returned
      // status first.
      yield return null;
      InstantiateNow(path, onLoaded);
      loadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
    }

    /// <summary>
    /// Instantiates the prefab at path and hands the object or its T component to onLoaded; a path
    /// with no prefab is logged and onLoaded is not called.
    /// </summary>
    internal static void InstantiateNow<T> (string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
      GameObject instance = InstantiatePrefab(path);
      if (instance == null)
      {
        Debug.LogError("No prefab found at: " + path);
      }
      else
      {
        onLoaded(typeof(T) == typeof(GameObject) ? instance as T : instance.GetComponent(typeof(T)) as T);
      }
    }

    /// <summary>
    /// Returns a new instance of the prefab at path, or null when there is none.
    /// </summary>
    private static GameObject InstantiatePrefab (string path)
    {
      if (GameContainer.Config.ResourceLoadingMethod != ResourceLoadingMethod.LOCAL_REFERENCE)
      {
        string bundlePath = CacheUtil.GetCacheDataPath() + path + ASSET_BUNDLE_EXTENSION;
        if (File.Exists(bundlePath))
        {
          AssetBundle bundle = AssetBundle.CreateFromFile(bundlePath);
          GameObject instance = (GameObject)UnityEngine.Object.Instantiate(bundle.mainAsset);
          bundle.Unload(false);
          return instance;
        }
      }

      GameObject prefab = UnityEngine.Resources.Load(path) as GameObject;
      return prefab == null ? null : (GameObject)UnityEngine.Object.Instantiate(prefab);
    }
  }
}
