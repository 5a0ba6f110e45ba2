using System.Diagnostics;

namespace MilaDex.Toolbox.Util
{
  /// <summary>
  /// The server's clock: the epoch milliseconds the server sent, advanced by the time elapsed here
  /// since then.
  /// </summary>
  public class ServerTime
  {
    private readonly long serverTimeMillis;
    private readonly Stopwatch sinceReceived = Stopwatch.StartNew();

    public ServerTime (long serverTimeMillis)
    {
      this.serverTimeMillis = serverTimeMillis;
    }

    /// <summary>
    /// The server's current time in epoch milliseconds.
    /// </summary>
    public long GetServerTime ()
    {
      return serverTimeMillis + sinceReceived.ElapsedMilliseconds;
    }
  }
}
