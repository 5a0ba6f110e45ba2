// Stand-in for the game server: the console program. Usage:
//   GameServer <port> [<patch folder> <patch version>]
// Port 0 picks any free port; the chosen port is printed. Runs until Ctrl+C or SIGTERM. Lines
// typed on its console act on the connected clients:
//   drop                  drops every connection with no word (the clients reconnect)
//   close <REASON>        closes every connection with SM_CONNECTION_CLOSED (a ConnectionCloseReason)
//   shutdown on|off       announces a shutdown, or calls it off (SM_SET_SHUTDOWN_STATE)
//   versions <n> [<n>..]  the client versions announced to the next connections
// MECH_GALACTIC_WAR_SECONDS and MECH_PLANET_WAR_SECONDS, when set, are how long a galactic war and
// a planet's conflict in it last (default 7 days and 24 hours).
using System;
using System.Linq;
using Mech.Network;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
  public static class Program
  {
    public static int Main (string[] args)
    {
      if (args.Length != 1 && args.Length != 3)
      {
        Console.Error.WriteLine("usage: GameServer <port> [<patch folder> <patch version>]");
        return 2;
      }
      Server server = new Server();
      if (args.Length == 3)
      {
        server.PatchFolder = args[1];
        server.PatchVersion = int.Parse(args[2]);
      }
      string warSeconds = Environment.GetEnvironmentVariable("MECH_GALACTIC_WAR_SECONDS");
      string planetWarSeconds = Environment.GetEnvironmentVariable("MECH_PLANET_WAR_SECONDS");
      if (!string.IsNullOrEmpty(warSeconds))
      {
        server.GalacticWarMillis = long.Parse(warSeconds) * 1000;
      }
      if (!string.IsNullOrEmpty(planetWarSeconds))
      {
        server.PlanetWarMillis = long.Parse(planetWarSeconds) * 1000;
      }
      server.Start(int.Parse(args[0]));
      Console.WriteLine("GameServer port " + server.Port);
      Console.WriteLine("GameServer patch files at " + server.PatchUrl);
      Thread console = new Thread(() => ReadConsole(server));
      console.IsBackground = true;
      console.Start();

      ManualResetEvent stopped = new ManualResetEvent(false);
      using (PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; stopped.Set(); }))
      using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stopped.Set(); }))
      {
        stopped.WaitOne();
      }
      server.Stop();
      Console.WriteLine("GameServer stopped");
      return 0;
    }

    private static void ReadConsole (Server server)
    {
      string line;
      while ((line = Console.ReadLine()) != null)
      {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        ConnectionCloseReason reason;
        if (words.Length == 1 && words[0] == "drop")
        {
          server.DropConnections();
        }
        else if (words.Length == 2 && words[0] == "close" && Enum.TryParse(words[1], out reason))
        {
          server.CloseConnections(reason);
        }
        else if (words.Length == 2 && words[0] == "shutdown" && (words[1] == "on" || words[1] == "off"))
        {
          server.AnnounceShutdown(words[1] == "on");
        }
        else if (words.Length > 1 && words[0] == "versions" && words.Skip(1).All(word => int.TryParse(word, out _)))
        {
          server.SupportedVersions = words.Skip(1).Select(int.Parse).ToArray();
        }
        else if (words.Length > 0)
        {
          Console.WriteLine("GameServer: drop | close <" + string.Join("|", Enum.GetNames(typeof(ConnectionCloseReason))) + "> | shutdown on|off | versions <n> [<n>..]");
          continue;
        }
        Console.WriteLine("GameServer: " + line.Trim());
      }
    }
  }
}
