/*
 * Wraps a System.Net socket behind the toolbox Socket interface and feeds received bytes to the
 * PacketReceivedService. There are two read paths. After BeginConnect, ReceiveCallback re-arms
 * itself on pool threads while active stays true. After the blocking Connect, the wrapper
 * subscribes to the Unity update event and polls Available each frame. Both paths append after the
 * buffer's Limit and pass the shared ReadStateObject on for parsing, and a zero-byte read is
 * treated as the server closing the connection.
 */
using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using Toolbox.Unity;

namespace Toolbox.Network
{
  public class DotNetSocketWrapper : Socket
  {
    private readonly System.Net.Sockets.Socket socket;

    private readonly PacketReceivedService packetReceivedService;
    private readonly MonoBehaviourWrapper monoBehaviourWrapper;

    /// <summary>
    /// Set from the connect outcome and cleared by Disconnect, Close or a failed EndReceive; once
    /// false, ReceiveCallback stops re-arming.
    /// </summary>
    private bool active;
    /// <summary>
    /// Keeps the update handler from being subscribed more than once when Connect is called again.
    /// </summary>
    private bool initializedSyncronousSockets;
    private ReadStateObject syncReadStateObject;

    public DotNetSocketWrapper (System.Net.Sockets.Socket socket,
                                PacketReceivedService packetReceivedService,
                                MonoBehaviourWrapper monoBehaviourWrapper)
    {
      this.socket = socket;
      this.packetReceivedService = packetReceivedService;
      this.monoBehaviourWrapper = monoBehaviourWrapper;
    }

    #region Socket READ methods

    private void ProcessSyncronousSocketRead()
    {
      // Polling only when Available is above zero lets the blocking Receive return at once instead
      // of stalling the main thread's frame.
      if(socket!=null && socket.Connected && socket.Available > 0)
      {
        // The read state is kept across polls so a packet split across two polls is joined with
        // the bytes read earlier.
        if (syncReadStateObject == null)
        {
          syncReadStateObject = new ReadStateObject();
        }
        ReadStateObject readStateObject = syncReadStateObject;
        var readBuffer = readStateObject.ReadBuffer;
        // Appends after the bytes already held, up to the full capacity of the buffer.
        int bytesRead = socket.Receive(readBuffer.array(), readBuffer.Limit, readBuffer.Capacity - readBuffer.Limit, 0);
        ReadByteBuffer(bytesRead, readBuffer, readStateObject);
      }
    }

    #endregion

    #region Interface Implementation

    public bool Connected
    {
      get
      {
        return socket.Connected;
      }
    }

    /// <summary>
    /// The parameter named endIndex is passed as the socket's size argument, so it is a byte count
    /// from startIndex, not an end position; the same holds for Send.
    /// </summary>
    public void BeginSend(byte[] byteArray, int startIndex, int endIndex)
    {
      socket.BeginSend(byteArray, startIndex, endIndex, 0, SendCallback, null);
    }

    public void Send(byte[] byteArray, int startIndex, int endIndex)
    {
      socket.Send(byteArray, startIndex, endIndex, 0);
    }

    /// <summary>
    /// Failures are only logged; the caller is never told that a send failed.
    /// </summary>
    private void SendCallback(IAsyncResult result)
    {
      try
      {
        socket.EndSend(result);
      }
      catch (System.Exception e)
      {
        Debug.LogWarning("Error while executing socket.EndSend: " + e);
      }
    }

    public void BeginConnect (IPEndPoint ipEndPoint, Action<bool> OnConnectedResult)
    {
      // The user callback travels as the async state and is recovered in
      // OnConnected(IAsyncResult).
      socket.BeginConnect(ipEndPoint, OnConnected, OnConnectedResult);
    }

    /// <summary>
    /// The blocking variant starts no BeginReceive loop; reading comes from the per-frame poll it
    /// subscribes below.
    /// </summary>
    public void Connect (System.Net.IPEndPoint ipEndPoint, System.Action<bool> OnConnectedResult)
    {
      try
      {
        socket.Connect(ipEndPoint);

        if (!initializedSyncronousSockets)
        {
          Debug.Log("Initialized Syncronous Socket Processor...");
          initializedSyncronousSockets = true;
          monoBehaviourWrapper.OnUpdateEvent += ProcessSyncronousSocketRead;
        }
      }
      catch (System.Exception e)
      {
        Debug.LogError("Failed to start syncronous socket connection: "+e);
      }

      // Runs even when the connect throws, so the callback is always invoked, with active set to
      // whether the socket connected.
      OnConnected(OnConnectedResult);
    }

    public void Shutdown ()
    {
      // This does not touch active, so only Disconnect or Close stop the receive loop.
      socket.Shutdown(SocketShutdown.Both);
    }

    public void Disconnect (bool reuse = false)
    {
      socket.Disconnect(reuse);
      this.active = false;
    }

    public void Close ()
    {
      socket.Close();
      this.active = false;
    }

    #endregion

    /// <summary>
    /// The hash follows the wrapped socket, so the value logged in OnConnected identifies that
    /// socket.
    /// </summary>
    public override int GetHashCode ()
    {
      return socket.GetHashCode();
    }

    #region Callbacks
    protected virtual void OnConnected (IAsyncResult result)
    {
      try
      {
        // Waits up to 3000 ms; on timeout active is cleared, but the Connected check below still
        // runs.
        if (!result.AsyncWaitHandle.WaitOne(3000))
        {
          Debug.Log("TimeOut");
          this.active = false;
        }

        if (socket.Connected)
        {
          // EndConnect is called only when the socket reports connected, and the receive loop is
          // started only then.
          socket.EndConnect(result);

          ReadStateObject readStateObject = new ReadStateObject();
          var readBuffer = readStateObject.ReadBuffer;
          // Starts the receive loop; ReceiveCallback keeps it going on a pool thread while active
          // is true, so active is set first: the server may answer before the callback below.
          this.active = true;
          socket.BeginReceive(readBuffer.array(), 0, readBuffer.Capacity, 0, ReceiveCallback, readStateObject);
        }
        else
        {
          Debug.Log("Not connected");
        }
      }
      catch (System.Exception e)
      {
        Debug.Log("Error connecting to server: " + socket.RemoteEndPoint + " error: " + e);
      }

      // Runs even after the catch, so the caller's callback always fires; OnConnected(Action) then
      // sets active from socket.Connected, which replaces the values set above.
      OnConnected((System.Action<bool>)result.AsyncState);
    }

    private void OnConnected (System.Action<bool> ConnectedCallbacked)
    {
      Debug.Log("Connected "+ socket.Connected+" "+socket.GetHashCode());
      // Reflects whether the socket actually connected.
      this.active = socket.Connected;

      if (ConnectedCallbacked != null)
      {
        ConnectedCallbacked.Invoke(this.active);
      }
    }

    #endregion

    #region AsyncCallbacks|Called on Separate Thread|Execution is Queued

    /// <summary>
    /// Runs on a thread-pool thread, so packet parsing happens off Unity's main thread; the
    /// received-packet service queues results under a lock for execution on update.
    /// </summary>
    private void ReceiveCallback (IAsyncResult ar)
    {
      ReadStateObject readStateObject = (ReadStateObject) ar.AsyncState;
      var readBuffer = readStateObject.ReadBuffer;
      int bytesRead;
      try
      {
        bytesRead = socket.EndReceive(ar);
      }
      catch (System.Exception e)
      {
        Debug.LogWarning("Error while executing socket.EndReceive: " + e);
        // Returning without re-arming ends the receive loop for this socket.
        this.active = false;
        return;
      }

      ReadByteBuffer(bytesRead, readBuffer, readStateObject);

      if (this.active)
      {
        try
        {
          SocketError errorCode;
          // This is the same append-after-Limit receive as the sync path. With the out SocketError
          // overload, socket errors are reported in errorCode instead of thrown, and errorCode is
          // not examined here.
          socket.BeginReceive(readBuffer.array(), readBuffer.Limit, readBuffer.Capacity - readBuffer.Limit, 0, out errorCode, ReceiveCallback, readStateObject);
        }
        catch (System.Exception e)
        {
          Debug.LogError("Error while executing socket.BeginReceive: "+e);
        }
      }
    }

    /// <summary>
    /// Raising the limit by bytesRead makes the new bytes readable while the position stays on the
    /// first unparsed byte. For example, limit 10 plus 50 received bytes gives limit 60.
    /// </summary>
    private void ReadByteBuffer (int bytesRead, ByteBuffer readBuffer, ReadStateObject readStateObject)
    {
      if (bytesRead > 0)
      {
        //Advance Buffer to hold received data:
        int newPosition = readBuffer.Limit + bytesRead;
        readBuffer.limit(newPosition);

        try
        {
          packetReceivedService.HandleReceivedPacket(readStateObject);
        }
        catch (System.Exception e)
        {
          Debug.Log("Error handling packet: " + e);
        }
      }
      else
      {
        // A zero-byte receive means the remote end closed the TCP connection; Disconnect clears
        // active, so the async loop stops.
        Debug.LogWarning("Received Disconnect Request from Server! Disconnecting...");
        Disconnect();
      }
    }

    #endregion

  }
}
