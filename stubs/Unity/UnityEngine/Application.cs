// Stand-in for the Unity engine (UnityEngine.Application): platform settings set by the host, and quit.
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
    internal static NetworkReachability internetReachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;

    // What the game asked the platform to do (ExternalEval), newest last.
    internal static readonly List<string> externalCalls = new List<string> ();

    public static RuntimePlatform platform { get { return platformValue; } }
    public static bool isEditor { get { return isEditorValue; } }
    public static bool isPlaying { get { return true; } }
    public static bool isWebPlayer { get { return platformValue == RuntimePlatform.WindowsWebPlayer || platformValue == RuntimePlatform.OSXWebPlayer; } }
    public static string persistentDataPath { get { return persistentDataPathValue; } }
    public static string dataPath { get { return dataPathValue; } }
    public static string loadedLevelName { get { return loadedLevelNameValue; } }
    public static NetworkReachability internetReachability { get { return internetReachabilityValue; } }
    public static int targetFrameRate { get; set; } = -1;

    // Ends the frame loop after this frame (OnApplicationQuit is sent first; CancelQuit there stops it).
    public static void Quit ()
    {
      Engine.quitPending = true;
    }

    public static void CancelQuit ()
    {
      Engine.quitCancelled = true;
    }

    public static void ExternalEval (string script)
    {
      lock (externalCalls)
        externalCalls.Add (script);
    }

    internal static void ResetState ()
    {
      lock (externalCalls)
        externalCalls.Clear ();
    }
  }
}
