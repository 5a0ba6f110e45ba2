// The player program: builds the Startup scene, runs the frame loop in real time (at the game's
// Application.targetFrameRate, else 60 frames a second) and runs the commands read from standard
// input between frames, one a frame.
//   dotnet run --project player -- --server HOST:PORT [--data DIR] [--log] [--tutorial]
// The server may instead come from the environment: MECH_SERVER=HOST:PORT. PlayerPrefs (and the
// engine log, Player.log) are kept in DIR, by default ~/.mech-player. --tutorial sets the
// Inspector's MechConfig.TutorialEnabled, so a DEV build runs the tutorials too.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
  public static class Program
  {
    // Frame rate when the game sets no Application.targetFrameRate.
    const int DefaultFrameRate = 60;
    // How long the game may take to quit after a typed quit.
    const double QuitGraceSeconds = 1;

    // Set by Ctrl-C (on another thread).
    static volatile bool interrupted;

    public static int Main (string[] args)
    {
      string server = Environment.GetEnvironmentVariable ("MECH_SERVER");
      string dataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".mech-player");
      bool logToConsole = false;
      bool tutorialEnabled = false;
      for (int i = 0; i < args.Length; i++)
      {
        if (args[i] == "--server" && i + 1 < args.Length)
          server = args[++i];
        else if (args[i] == "--data" && i + 1 < args.Length)
          dataPath = args[++i];
        else if (args[i] == "--log")
          logToConsole = true;
        else if (args[i] == "--tutorial")
          tutorialEnabled = true;
        else
          return Usage ("unknown argument: " + args[i]);
      }
      string host;
      int port;
      if (!ParseServer (server, out host, out port))
        return Usage (server == null ? "no server given" : "bad server: " + server);

      Directory.CreateDirectory (dataPath);
      StartLog (Path.Combine (dataPath, "Player.log"), logToConsole);
      StartupScene.Build (host, port, Path.GetFullPath (dataPath), tutorialEnabled);

      BlockingCollection<string> lines = new BlockingCollection<string> ();
      Thread reader = new Thread (() =>
      {
        string line;
        while ((line = Console.In.ReadLine ()) != null)
          lines.Add (line);
        lines.CompleteAdding ();
      });
      reader.IsBackground = true;
      reader.Start ();

      // Ctrl-C quits the way the quit command does.
      Console.CancelKeyPress += (sender, e) =>
      {
        e.Cancel = true;
        interrupted = true;
      };

      bool echo = Console.IsInputRedirected;
      Stopwatch clock = Stopwatch.StartNew ();
      double resumeAt = 0;
      double quitAt = -1;
      while (!EngineHost.QuitRequested)
      {
        long frameStart = clock.ElapsedMilliseconds;
        if (!Commands.QuitTyped && clock.Elapsed.TotalSeconds >= resumeAt)
        {
          string line;
          if (lines.TryTake (out line))
          {
            if (echo)
              Console.Out.WriteLine ("> " + line);
            resumeAt = clock.Elapsed.TotalSeconds + Commands.Execute (line, Console.Out);
            Console.Out.Flush ();
          }
          else if (lines.IsCompleted)
            // End of input: the person has left.
            Commands.Quit ();
        }
        if (interrupted && !Commands.QuitTyped)
          Commands.Quit ();
        if (Commands.QuitTyped && quitAt < 0)
          quitAt = clock.Elapsed.TotalSeconds + QuitGraceSeconds;
        EngineHost.RunFrame ();
        if (quitAt >= 0 && clock.Elapsed.TotalSeconds >= quitAt)
          break;
        int frameRate = Application.targetFrameRate > 0 ? Application.targetFrameRate : DefaultFrameRate;
        int left = 1000 / frameRate - (int)(clock.ElapsedMilliseconds - frameStart);
        if (left > 0)
          Thread.Sleep (left);
      }
      // After a typed quit the game gets a moment to finish quitting; the player ends then even
      // when a script cancelled the quit for good, and keeps PlayerPrefs, as Unity does on exit.
      PlayerPrefs.Save ();
      return 0;
    }

    // HOST:PORT (the host may be a name or an address).
    static bool ParseServer (string server, out string host, out int port)
    {
      host = null;
      port = 0;
      if (string.IsNullOrEmpty (server))
        return false;
      int colon = server.LastIndexOf (':');
      if (colon <= 0 || !int.TryParse (server.Substring (colon + 1), out port) || port <= 0 || port > 65535)
        return false;
      host = server.Substring (0, colon);
      return true;
    }

    // The engine log goes to the log file, as a Unity player's does; errors also reach the
    // console (the engine prints them), and with --log everything does.
    static void StartLog (string path, bool logToConsole)
    {
      StreamWriter log = new StreamWriter (path, false);
      log.AutoFlush = true;
      EngineHost.SilenceLog = !logToConsole;
      EngineHost.SilenceWarnings = !logToConsole;
      EngineHost.LogCallback = (type, message) =>
      {
        lock (log)
          log.WriteLine (type == LogType.Log ? message : type + ": " + message);
      };
    }

    static int Usage (string error)
    {
      Console.Error.WriteLine (error);
      Console.Error.WriteLine ("usage: Player --server HOST:PORT [--data DIR] [--log] [--tutorial]   (or MECH_SERVER=HOST:PORT)");
      Console.Error.WriteLine ("commands on standard input: click <name> [n], type <element> <text>, screen, wait <seconds>, quit");
      return 2;
    }
  }
}
