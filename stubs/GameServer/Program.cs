// Stand-in for the game server: the console program. Usage:
//   GameServer <port> [<patch folder> <patch version>]
// Port 0 picks any free port; the chosen port is printed. Runs until Ctrl+C or SIGTERM.
// MECH_GALACTIC_WAR_SECONDS and MECH_PLANET_WAR_SECONDS, when set, are how long a galactic war and
// a planet's conflict in it last (default 7 days and 24 hours).
using System;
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
  }
}
