using System;
using System.Collections.Generic;
using System.Net;
using Toolbox.DependencyInjection;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using UnityEngine;

namespace Toolbox.Network
{
  /// <summary>
  /// The client's connection to the game server. Until the server reports the client fully loaded,
  /// only PreloadingPackets go out; every other packet waits in a queue and is sent, in order, by
  /// OnClientFullyLoaded.
  /// </summary>
  public class Connection
  {
    private const int SEND_BUFFER_SIZE = 32768;

    [Inject]
    private SocketProvider socketProvider;

    [Inject]
    private Protocol protocol;

    [Inject]
    private PacketFactory packetFactory;

    private readonly Queue<Packet> heldBackPackets = new Queue<Packet>();

    private Socket socket;
    private IPEndPoint lastEndPoint;
    private volatile bool connecting;
    private bool clientFullyLoaded;

    public event Action OnDisconnectedEvent;

    public event Action<Packet> OnPacketSentEvent;

    public bool Connected
    {
      get { return socket != null && socket.Connected; }
    }

    /// <summary>
    /// True while a connect attempt has not ended yet.
    /// </summary>
    public bool Connecting
    {
      get { return connecting; }
    }

    public void Connect (IPAddress address, int port)
    {
      lastEndPoint = new IPEndPoint(address, port);
      ConnectToLastEndPoint();
    }

    /// <summary>
    /// Opens a new socket to the end point of the last Connect; the client counts as loading again
    /// until the server reports it fully loaded.
    /// </summary>
    public void ConnectToLastEndPoint ()
    {
      if (lastEndPoint == null)
      {
        Debug.LogError("ConnectToLastEndPoint called before any Connect");
        return;
      }
      if (socket != null)
      {
        CloseSocket();
      }

      clientFullyLoaded = false;
      connecting = true;
      Socket newSocket = socketProvider.GetSocket();
      socket = newSocket;
      Debug.Log("Connecting to " + lastEndPoint);
      newSocket.BeginConnect(lastEndPoint, result => connecting = false);
    }

    public void SendPacket (Packet packet)
    {
      if (!clientFullyLoaded && !(packet is PreloadingPacket))
      {
        heldBackPackets.Enqueue(packet);
        return;
      }
      Send(packet);
    }

    /// <summary>
    /// Called when the server has sent the client everything it needs; sends the held-back packets.
    /// </summary>
    public void OnClientFullyLoaded ()
    {
      clientFullyLoaded = true;
      while (heldBackPackets.Count > 0)
      {
        Send(heldBackPackets.Dequeue());
      }
    }

    public void Disconnect ()
    {
      clientFullyLoaded = false;
      if (socket != null)
      {
        CloseSocket();
        if (OnDisconnectedEvent != null)
        {
          OnDisconnectedEvent();
        }
      }
    }

    private void Send (Packet packet)
    {
      if (!Connected)
      {
        Debug.LogWarning("Not connected, dropped packet " + packet.GetType().FullName);
        return;
      }

      packet.SetPacketId(packetFactory.GetPacketId(packet));
      ByteBuffer buffer = ByteBuffer.allocate(SEND_BUFFER_SIZE);
      packet.WritePacket(protocol, buffer);
      try
      {
        socket.BeginSend(buffer.array(), 0, buffer.Limit);
      }
      catch (Exception e)
      {
        Debug.LogError("Error sending packet " + packet.GetType().FullName + ": " + e);
        return;
      }

      if (OnPacketSentEvent != null)
      {
        OnPacketSentEvent(packet);
      }
    }

    /// <summary>
    /// A connected socket is only shut down: its receive loop then reads the end of the stream and
    /// disconnects the socket itself, which it could not do once the socket is closed.
    /// </summary>
    private void CloseSocket ()
    {
      Socket closing = socket;
      socket = null;
      if (closing.Connected)
      {
        try
        {
          closing.Shutdown();
        }
        catch (Exception e)
        {
          Debug.LogWarning("Error shutting down socket: " + e.Message);
        }
      }
      else
      {
        closing.Close();
      }
    }
  }
}
