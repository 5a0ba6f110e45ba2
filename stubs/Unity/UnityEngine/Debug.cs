// Stand-in for the Unity engine (UnityEngine.Debug): thread-safe logging to the console.
using System;

namespace UnityEngine
{
  public static class Debug
  {
    static readonly object sync = new object ();

    /// <summary>
    /// Ignores context, which Unity uses to highlight the object in the editor.
    /// </summary>
    static void Write (LogType type, object message, Object context)
    {
      string text = message == null ? "Null" : message.ToString ();
      Action<LogType, string> callback = EngineHost.LogCallback;
      if (callback != null)
        callback (type, text);
      if (type == LogType.Log && EngineHost.SilenceLog)
        return;
      if (type == LogType.Warning && EngineHost.SilenceWarnings)
        return;
      lock (sync)
      {
        if (type == LogType.Log)
          Console.Out.WriteLine (text);
        else
          Console.Error.WriteLine (type + ": " + text);
      }
    }

    public static void Log (object message) { Write (LogType.Log, message, null); }
    public static void LogWarning (object message) { Write (LogType.Warning, message, null); }
    public static void LogError (object message) { Write (LogType.Error, message, null); }
    public static void LogException (Exception exception, Object context) { Write (LogType.Exception, exception, context); }

    /// <summary>
    /// Does nothing here, whereas in Unity it pauses the editor.
    /// </summary>
    public static void Break ()
    {
    }
  }
}
