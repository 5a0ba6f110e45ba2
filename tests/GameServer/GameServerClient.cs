using System;
using System.Net;
using System.Net.Sockets;
using GameServer;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Tests.GameServer
{
  /// <summary>
  /// A bare connection to the game server stand-in that sends and reads the game's packets in the
  /// game's framing, without the client's services.
  /// </summary>
  public class GameServerClient : IDisposable
  {
    private readonly ServerPacketFactory packetFactory = new ServerPacketFactory();
    private readonly TcpClient client = new TcpClient();
    private readonly NetworkStream stream;

    public GameServerClient (int port)
    {
      client.Connect(IPAddress.Loopback, port);
      client.ReceiveTimeout = 10000;
      stream = client.GetStream();
    }

    public void Dispose ()
    {
      client.Dispose();
    }

    public void Send (Packet packet)
    {
      ByteBuffer buffer = ByteBuffer.allocate(short.MaxValue);
      packet.SetPacketId(packetFactory.GetPacketId(packet));
      packet.WritePacket(packetFactory.Protocol, buffer);
      stream.Write(buffer.array(), 0, buffer.Limit);
    }

    public Packet Read ()
    {
      ByteBuffer size = Receive(2);
      ByteBuffer packet = Receive(size.getShort() - 2);
      Packet read = packetFactory.CreatePacket(packet);
      if (packet.hasRemaining())
      {
        throw new InvalidOperationException(read.GetType().Name + " not fully read");
      }
      return read;
    }

    public T Read<T> () where T : Packet
    {
      Packet packet = Read();
      if (!(packet is T))
      {
        throw new InvalidOperationException("Expected " + typeof(T).Name + ", read " + packet.GetType().Name);
      }
      return (T)packet;
    }

    /// <summary>
    /// True when the server has closed the connection (the next read finds the end of the stream).
    /// </summary>
    public bool IsClosedByServer ()
    {
      byte[] one = new byte[1];
      return stream.Read(one, 0, 1) == 0;
    }

    private ByteBuffer Receive (int count)
    {
      byte[] bytes = new byte[count];
      stream.ReadExactly(bytes, 0, count);
      ByteBuffer buffer = ByteBuffer.allocate(count);
      buffer.put(bytes);
      buffer.flip();
      return buffer;
    }
  }
}
