// Stand-in for the game server: one client connection. Reads the game's framing
// ([int16 size incl. itself][int16 id][body]) into packets and hands them to the server; writes
// each reply packet with one send.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Mech.Network;
using Mech.Network.Packets;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace GameServer
{
  internal class ClientSession
  {
    // The size field is a signed short, so no packet is longer than this.
    private const int MAX_PACKET_SIZE = short.MaxValue;

    private readonly Server server;
    private readonly Socket socket;
    private readonly NetworkStream stream;
    private readonly ServerPacketFactory packetFactory;
    private readonly object sendLock = new object();
    private bool closed;

    // The logged-in account, null until a login or an account creation succeeds.
    internal Account Account;

    internal ClientSession (Server server, Socket socket, ServerPacketFactory packetFactory)
    {
      this.server = server;
      this.socket = socket;
      this.packetFactory = packetFactory;
      socket.NoDelay = true;
      stream = new NetworkStream(socket, false);
    }

    internal void Start ()
    {
      Thread thread = new Thread(ReadLoop);
      thread.IsBackground = true;
      thread.Name = "GameServer client " + socket.RemoteEndPoint;
      thread.Start();
    }

    internal void Send (Packet packet)
    {
      lock (sendLock)
      {
        if (closed)
        {
          return;
        }
        ByteBuffer buffer = ByteBuffer.allocate(MAX_PACKET_SIZE);
        packet.SetPacketId(packetFactory.GetPacketId(packet));
        packet.WritePacket(packetFactory.Protocol, buffer);
        try
        {
          socket.Send(buffer.array(), 0, buffer.Limit, SocketFlags.None);
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
        {
          Console.WriteLine("GameServer: could not send " + packet.GetType().Name + ": " + e.Message);
        }
      }
    }

    /// <summary>
    /// Tells the client why the server drops it (the client's reconnection policy depends on the
    /// reason), then closes the connection.
    /// </summary>
    internal void Close (ConnectionCloseReason reason)
    {
      Send(new SM_CONNECTION_CLOSED { reason = reason });
      Close();
    }

    internal void Close ()
    {
      lock (sendLock)
      {
        if (closed)
        {
          return;
        }
        closed = true;
        try
        {
          socket.Shutdown(SocketShutdown.Both);
        }
        catch (SocketException)
        {
        }
        socket.Close();
      }
    }

    private void ReadLoop ()
    {
      try
      {
        byte[] sizeBytes = new byte[2];
        while (true)
        {
          stream.ReadExactly(sizeBytes, 0, 2);
          int size = ReadShort(sizeBytes);
          if (size < 4)
          {
            Console.WriteLine("GameServer: bad packet size " + size + ", dropping the client");
            break;
          }
          byte[] packetBytes = new byte[size - 2];
          stream.ReadExactly(packetBytes, 0, packetBytes.Length);

          ByteBuffer buffer = ByteBuffer.allocate(packetBytes.Length);
          buffer.put(packetBytes);
          buffer.flip();
          Packet packet = packetFactory.CreatePacket(buffer);
          if (packet == null)
          {
            continue;
          }
          if (buffer.hasRemaining())
          {
            Console.WriteLine("GameServer: " + packet.GetType().Name + " not fully read, ignored");
            continue;
          }
          server.Handle(this, packet);
        }
      }
      catch (Exception e) when (e is IOException || e is EndOfStreamException || e is ObjectDisposedException || e is SocketException)
      {
      }
      catch (Exception e)
      {
        Console.WriteLine("GameServer: error handling a client packet: " + e);
      }
      Close();
      server.Remove(this);
    }

    private static int ReadShort (byte[] bytes)
    {
      ByteBuffer buffer = ByteBuffer.allocate(bytes.Length);
      buffer.put(bytes);
      buffer.flip();
      return buffer.getShort();
    }
  }
}
