// Not a Unity API: the stand-in engine's host API, used by the player (and the tests) to configure
// the engine, build scenes and run frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
  public static class EngineHost
  {
    // Builds the named scene's objects when Application.LoadLevel* asks for it.
    public static Action<string> SceneLoader;

    // Scene names in build order; Application.loadedLevel is the index of the loaded name here.
    public static readonly List<string> Levels = new List<string> ();

    // Silence Debug.Log (and LogWarning) output; errors are always printed.
    public static bool SilenceLog;
    public static bool SilenceWarnings;

    // Called (on the logging thread) for every Debug.Log*, printed or not.
    public static Action<LogType, string> LogCallback;

    public static bool QuitRequested
    {
      get { return Engine.quitRequested; }
    }

    // Exceptions thrown by scripts' messages and coroutines (logged and swallowed, as Unity does).
    public static Exception[] Exceptions
    {
      get { lock (Engine.exceptions) return Engine.exceptions.ToArray (); }
    }

    // URLs passed to Application.OpenURL, and Application.ExternalCall/ExternalEval calls ("f(a,b)" or the script), oldest first.
    public static string[] OpenedUrls
    {
      get { lock (Application.openedUrls) return Application.openedUrls.ToArray (); }
    }

    public static string[] ExternalCalls
    {
      get { lock (Application.externalCalls) return Application.externalCalls.ToArray (); }
    }

    public static RuntimePlatform Platform
    {
      get { return Application.platformValue; }
      set { Application.platformValue = value; }
    }

    public static bool IsEditor
    {
      get { return Application.isEditorValue; }
      set { Application.isEditorValue = value; }
    }

    public static string PersistentDataPath
    {
      get { return Application.persistentDataPathValue; }
      set
      {
        Application.persistentDataPathValue = value;
        PlayerPrefs.Unload ();
      }
    }

    public static string DataPath
    {
      get { return Application.dataPathValue; }
      set { Application.dataPathValue = value; }
    }

    public static string LoadedLevelName
    {
      get { return Application.loadedLevelNameValue; }
      set
      {
        Application.loadedLevelNameValue = value;
        Application.loadedLevelValue = LevelIndex (value);
      }
    }

    public static NetworkReachability InternetReachability
    {
      get { return Application.internetReachabilityValue; }
      set { Application.internetReachabilityValue = value; }
    }

    // Folder that Resources.Load reads (default: 002_Mech/Resources found above the working directory).
    public static string ResourcesRoot
    {
      get { return Resources.Root; }
      set { Resources.Root = value; }
    }

    // Screen size reported by Screen.width/height.
    public static int ScreenWidth
    {
      get { return Screen.widthValue; }
      set { Screen.widthValue = value; }
    }

    public static int ScreenHeight
    {
      get { return Screen.heightValue; }
      set { Screen.heightValue = value; }
    }

    internal static int LevelIndex (string name)
    {
      int i = Levels.IndexOf (name);
      return i < 0 ? 0 : i;
    }

    // One frame: Start for new behaviours, FixedUpdate, Update, coroutines, invokes, LateUpdate,
    // end-of-frame coroutines, the destroy queue, a pending level load and a pending quit.
    public static void RunFrame ()
    {
      Engine.RunFrame ();
    }

    // Builds scene objects as a scene load does: Awake/OnEnable of the objects created (or activated) by
    // build() are sent after build() returns, so every object of the scene exists when they run.
    // (Scenes built through SceneLoader by Application.LoadLevel* are built this way too.)
    public static void BuildScene (Action build)
    {
      Engine.BeginBuild ();
      try
      {
        build ();
      }
      finally
      {
        Engine.EndBuild ();
      }
    }

    // Loads a scene now: as Application.LoadLevel (objects not marked DontDestroyOnLoad are destroyed,
    // loadedLevelName is set, SceneLoader builds it, OnLevelWasLoaded is sent) without waiting for the frame's end.
    public static void LoadLevel (string name)
    {
      Engine.RequestLevel (name, false);
      Engine.LoadPendingLevelNow ();
    }

    // Runs frames until done() is true (checked before each frame), the application quits, or the
    // timeout (real seconds) passes; sleeps frameMilliseconds between frames. Returns done().
    public static bool RunUntil (Func<bool> done, double timeoutSeconds, int frameMilliseconds = 5)
    {
      Stopwatch watch = Stopwatch.StartNew ();
      while (true)
      {
        if (done ())
          return true;
        if (QuitRequested || watch.Elapsed.TotalSeconds >= timeoutSeconds)
          return done ();
        RunFrame ();
        if (frameMilliseconds > 0)
          Thread.Sleep (frameMilliseconds);
      }
    }

    // Runs frames for the given real time.
    public static void RunFor (double seconds, int frameMilliseconds = 5)
    {
      RunUntil (() => false, seconds, frameMilliseconds);
    }

    // Sends OnApplicationPause(paused) to every active behaviour, as the player does on pause/resume.
    public static void ApplicationPause (bool paused)
    {
      Engine.SendToAll ("OnApplicationPause", paused, true);
    }

    // Destroys every object and clears all engine state (time, coroutines, prefs cache, resources cache, settings hooks kept).
    public static void Reset ()
    {
      Engine.Reset ();
      Time.Reset ();
      Resources.ClearCache ();
      PlayerPrefs.Unload ();
      Application.ResetState ();
      Input.Reset ();
    }
  }
}
