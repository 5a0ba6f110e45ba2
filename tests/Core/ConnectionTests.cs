/*
 * Tests the client connection against a loopback TcpListener acting as the game server. Each test
 * builds a fresh NetworkTestInjector and connects its Connection to the listener. It then reads
 * from or breaks the raw socket on the server side. Dispose disconnects, stops the listener and
 * resets the engine.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Toolbox.Network;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Core
{
  public class ConnectionTests : IDisposable
  {
    private readonly NetworkTestInjector injector;
    /// <summary>
    /// Port 0 lets the system pick a free port, which the tests read back from LocalEndpoint.
    /// </summary>
    private readonly TcpListener server = new TcpListener(IPAddress.Loopback, 0);

    public ConnectionTests ()
    {
      EngineHost.Reset();
      injector = new GameObject("Injector").AddComponent<NetworkTestInjector>();
      server.Start();
    }

    public void Dispose ()
    {
      injector.Connection.Disconnect();
      server.Stop();
      EngineHost.Reset();
    }

    [Fact]
    public void HoldsBackAllButPreloadingPacketsUntilTheClientIsFullyLoaded ()
    {
      Connection connection = injector.Connection;
      connection.Connect(IPAddress.Loopback, ((IPEndPoint) server.LocalEndpoint).Port);
      using (TcpClient client = server.AcceptTcpClient())
      {
        Assert.True(SpinWait.SpinUntil(() => connection.Connected, 5000));
        Stream stream = client.GetStream();
        client.ReceiveTimeout = 5000;

        connection.SendPacket(new ChildPacket { value = 1, label = "held back" });
        connection.SendPacket(new PreloadTestPacket { value = 2, label = "preloading" });
        // The preloading packet goes out at once and arrives first with its registered id 3, while
        // the ChildPacket (id 0) sent before it stays queued.
        Assert.Equal(3, ReadPacketId(stream));

        connection.OnClientFullyLoaded();
        Assert.Equal(0, ReadPacketId(stream));
      }
    }

    [Fact]
    public void AConnectionResetByTheServerEndsTheConnection ()
    {
      Connection connection = injector.Connection;
      connection.Connect(IPAddress.Loopback, ((IPEndPoint) server.LocalEndpoint).Port);
      TcpClient client = server.AcceptTcpClient();
      Assert.True(SpinWait.SpinUntil(() => connection.Connected, 5000));
      Thread.Sleep(500);
      // A zero timeout closes the accepted socket at once, without waiting to send pending data;
      // the connection must then report not connected within five seconds.
      client.Client.Close(0);
      Assert.True(SpinWait.SpinUntil(() => !connection.Connected, 5000));
    }

    private static short ReadPacketId (Stream stream)
    {
      byte[] header = new byte[2];
      stream.ReadExactly(header, 0, 2);
      // The two-byte big-endian size counts itself, so a size of 20 leaves 18 bytes, whose first
      // two hold the packet id.
      byte[] rest = new byte[BinaryPrimitives.ReadInt16BigEndian(header) - 2];
      stream.ReadExactly(rest, 0, rest.Length);
      return BinaryPrimitives.ReadInt16BigEndian(rest);
    }
  }
}
