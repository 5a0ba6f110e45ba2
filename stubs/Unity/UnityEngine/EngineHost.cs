// Not a Unity API: the stand-in engine's host API, used by the player (and the tests) to configure
// the engine and run frames.
using System;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
  public static class EngineHost
  {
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

    public static string LoadedLevelName
    {
      get { return Application.loadedLevelNameValue; }
      set { Application.loadedLevelNameValue = value; }
    }

    // One frame: Start for new behaviours, FixedUpdate, Update, coroutines, LateUpdate,
    // end-of-frame coroutines, the destroy queue and a pending quit.
    public static void RunFrame ()
    {
      Engine.RunFrame ();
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
