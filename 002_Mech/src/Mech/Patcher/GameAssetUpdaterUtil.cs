/*
 * Works out once, from the OS string Unity reports, whether an iOS version rule holds, and caches
 * the answer in two static fields.
 */
using System;
using UnityEngine;

namespace Mech.Patcher
{
    public class GameAssetUpdaterUtil
    {
        static bool initializedOsVersionCheck = false;
        static bool cachedOsVersionCheck = false;

        private static bool IsIosVersionRequireCloudPermissions()
        {
            // Takes the last space-separated token, splits it on dots and parses the first, second
            // and optional third parts, so "OS 5.0.1" gives true. Fewer than two parts, or
            // non-numeric text, throws.
            if (!initializedOsVersionCheck)
            {
                Debug.Log("Operating system info: " + SystemInfo.operatingSystem);
                var osVersions = SystemInfo.operatingSystem.Split(' ');
                var versionTokens = osVersions[osVersions.Length - 1].Split('.');

                var majorVersion = int.Parse(versionTokens[0]);
                var mediumVersion = int.Parse(versionTokens[1]);
                var minorVersion = versionTokens.Length >= 3 ? int.Parse(versionTokens[2]) : 0;

                initializedOsVersionCheck = true;
                cachedOsVersionCheck = majorVersion >= 5 && mediumVersion >= 0 && minorVersion >= 1;
            }

            return cachedOsVersionCheck;
        }

        public static void UpdateCachedDataFileCloudPermissions(String fullPath)
        {
        }
    }
}
