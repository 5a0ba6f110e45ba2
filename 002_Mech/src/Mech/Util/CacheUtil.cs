/*
 * Gives the folder for cached game data: persistentDataPath plus "/GameData/" unless cacheDataPath
 * holds a value.
 */
using UnityEngine;

namespace Mech.Util
{
    public class CacheUtil
    {
        private static string cacheDataPath;

        public static string GetCacheDataPath()
        {
            return cacheDataPath ?? Application.persistentDataPath + "/GameData/";
        }

        private static string GetiIPhoneCachesPath()
        {
            // Drops the last five characters and then everything from the last slash, e.g.
            // "/a/b/App.app/Data" becomes "/a/b/App.app", then "/a/b".
            string appPath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            appPath = appPath.Substring(0, appPath.LastIndexOf('/'));
            return appPath + "/Library/Caches/GameData/";
        }
    }
}
