/*
 * Holds client options set in the Unity Inspector: audio volumes, network platform, asset loading,
 * patch, tutorial and profiler flags, server endpoints for each environment, web asset bundle URLs
 * and a list of Facebook app configurations. Two computed properties choose values at run time.
 * The resource loading method depends on whether the game runs in the editor, and the current
 * Facebook configuration is found by app name.
 */
using System;
using Mech.Music;

namespace Mech.GameData
{
    using UnityEngine;
    using Mech.Network;
    using Toolbox.Util;

    [Serializable]
    public class MechConfig
    {
        public float SoundEffectsVolume = 1.0f;
        public float MusicVolume = 1.0f;
        public NetworkPlatform NetworkPlatform;
        public string TestFacebookAuthToken;
        public ResourceLoadingMethod AssetBundleLoadingMethod;

        public float AnimationFramesPerSecond;
        public bool ResetLocalMechPatchVersion;
        public bool ForceUpdatePatch;
        public bool TutorialEnabled;
        public bool DisableProfiler;
        public string ClientVersionName;
        public MusicConfig MusicConfig;

        /// <summary>
        /// HideInInspector only hides the field in the Inspector; Unity still serializes its value.
        /// </summary>
        [HideInInspector]
        public BuildType BuildType;

        [HideInInspector]
        public int ClientVersion;

        public ResourceLoadingMethod ResourceLoadingMethod
        {
            get
            {
                // Only the editor honours the configured method; every other build loads asset
                // bundles remotely.
                if (PlatformUtil.IsRunningEditor())
                {
                    return AssetBundleLoadingMethod;
                }
                else
                {
                    return ResourceLoadingMethod.ASSETBUNDLES_REMOTE;
                }
            }
        }

        public ServerInfo EditorServerInfo;
        public ServerInfo DevServerInfo;
        public ServerInfo TestServerInfo;
        public ServerInfo LiveServerInfo;

        public string WebPlayerDevAssetBundlesUrl;
        public string WebPlayerTestAssetBundlesUrl;
        public string WebPlayerProdAssetBundlesUrl;

        public FacebookConfiguration[] FacebookConfigs;

        public FacebookConfiguration CurrentFbConfig
        {
            get
            {
                // Returns the first configuration whose FbAppName equals FBSettings.AppName, or
                // null when none match, so callers must handle null.
                FacebookConfiguration fbConfig = null;
                string currentFbConfigId = FBSettings.AppName;
                foreach (FacebookConfiguration config in FacebookConfigs)
                {
                    if(config.FbAppName == currentFbConfigId)
                    {
                        fbConfig = config;
                        break;
                    }
                }
                return fbConfig;
            }
        }

        /// <summary>
        /// Address and port for one environment; editor, dev, test and live each have one instance.
        /// </summary>
        [Serializable]
        public class ServerInfo
        {
            public string ServerAddress;
            public int ServerPort;
        }

        [Serializable]
        public class FacebookConfiguration
        {
            public string FbAppName;
            public string GameTitle;
            public string StaticContentLocation;
            public string OpenGraphObjectsLocation;
        }
    }
}
