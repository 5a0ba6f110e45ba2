// Stand-in for the Unity engine (UnityEngine.Application): platform settings set by the host, level loading and quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
  public static class Application
  {
    internal static RuntimePlatform platformValue = RuntimePlatform.LinuxPlayer;
    internal static bool isEditorValue;
    internal static string persistentDataPathValue = Path.Combine (Path.GetTempPath (), "unity-standin", "persistent");
    internal static string dataPathValue = AppContext.BaseDirectory.TrimEnd ('/', '\\');
    internal static string loadedLevelNameValue = "";
    internal static int loadedLevelValue;
    internal static NetworkReachability internetReachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;

    // What the game asked the platform to do (OpenURL, ExternalCall/ExternalEval), newest last.
    internal static readonly List<string> openedUrls = new List<string> ();
    internal static readonly List<string> externalCalls = new List<string> ();

    public static RuntimePlatform platform { get { return platformValue; } }
    public static bool isEditor { get { return isEditorValue; } }
    public static bool isPlaying { get { return true; } }
    public static bool isWebPlayer { get { return platformValue == RuntimePlatform.WindowsWebPlayer || platformValue == RuntimePlatform.OSXWebPlayer; } }
    public static bool isMobilePlatform { get { return platformValue == RuntimePlatform.Android || platformValue == RuntimePlatform.IPhonePlayer; } }
    public static string persistentDataPath { get { return persistentDataPathValue; } }
    public static string dataPath { get { return dataPathValue; } }
    public static string temporaryCachePath { get { return Path.Combine (persistentDataPathValue, "cache"); } }
    public static string streamingAssetsPath { get { return Path.Combine (dataPathValue, "StreamingAssets"); } }
    public static string loadedLevelName { get { return loadedLevelNameValue; } }
    public static int loadedLevel { get { return loadedLevelValue; } }
    public static int levelCount { get { return EngineHost.Levels.Count; } }
    public static bool isLoadingLevel { get; internal set; }
    public static NetworkReachability internetReachability { get { return internetReachabilityValue; } }
    public static bool runInBackground { get; set; }
    public static int targetFrameRate { get; set; } = -1;
    public static string unityVersion { get { return "4.6.9f1"; } }
    public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

    public static void LoadLevel (string name)
    {
      Engine.RequestLevel (name, false);
    }

    public static void LoadLevel (int index)
    {
      LoadLevel (LevelName (index));
    }

    public static AsyncOperation LoadLevelAsync (string name)
    {
      return Engine.RequestLevel (name, false);
    }

    public static AsyncOperation LoadLevelAsync (int index)
    {
      return LoadLevelAsync (LevelName (index));
    }

    public static void LoadLevelAdditive (string name)
    {
      Engine.RequestLevel (name, true);
    }

    public static AsyncOperation LoadLevelAdditiveAsync (string name)
    {
      return Engine.RequestLevel (name, true);
    }

    static string LevelName (int index)
    {
      return index >= 0 && index < EngineHost.Levels.Count ? EngineHost.Levels[index] : index.ToString ();
    }

    // Ends the frame loop after this frame (OnApplicationQuit is sent first; CancelQuit there stops it).
    public static void Quit ()
    {
      Engine.quitPending = true;
    }

    public static void CancelQuit ()
    {
      Engine.quitCancelled = true;
    }

    public static void OpenURL (string url)
    {
      lock (openedUrls)
        openedUrls.Add (url);
    }

    public static void ExternalCall (string functionName, params object[] args)
    {
      lock (externalCalls)
        externalCalls.Add (functionName + "(" + string.Join (",", Array.ConvertAll (args ?? new object[0], a => a == null ? "null" : a.ToString ())) + ")");
    }

    public static void ExternalEval (string script)
    {
      lock (externalCalls)
        externalCalls.Add (script);
    }

    internal static void ResetState ()
    {
      lock (openedUrls)
        openedUrls.Clear ();
      lock (externalCalls)
        externalCalls.Clear ();
      isLoadingLevel = false;
    }
  }
}
