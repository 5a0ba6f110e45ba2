/*
 * Turns socket bytes into packets and dispatches them to methods marked [PacketListener].
 * Initialize gathers listeners from the injector's non-public instance fields, keyed by each
 * method's single parameter type, and hooks into the update and disconnect events.
 * HandleReceivedPacket runs on the socket-reading thread. It splits the buffer into size-prefixed
 * packets, has the factory build each one and enqueues it under a lock. Each update drains the
 * queue unless paused, invoking the listeners registered for the packet's type and for each base
 * type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Toolbox.DependencyInjection;
using Toolbox.Network.Buffer;
using Toolbox.Unity;
using UnityEngine;

namespace Toolbox.Network.Packets
{
  /// <summary>
  /// Responsible for registering packet listeners and executing packets received from server.
  /// This class is dependant on an update call to execute packets. The update calls should be run on Unity's main thread which will handle
  /// synchronizing the execution of unity components from the received packages
  /// </summary>
  [Toolbox.Injection.Singleton]
  public class DefaultPacketReceivedService : PacketReceivedService,  InitializeDependency
  {
    [Inject]
    protected Connection connection;

    [Inject]
    protected PacketFactory packetFactory;

    [Inject]
    protected Injector injector;

    [Inject]
    protected MonoBehaviourWrapper monoBehaviourWrapper;

    /// <summary>
    /// Holds the recieved but not yet executed packets.
    /// </summary>
    private readonly Queue<Packet> receivedPacketsQueue;

    /// <summary>
    /// While true, packets keep arriving and queuing but are not executed until it is reset.
    /// </summary>
    private bool IsExecutionPaused;
    private int methodHandlersCount;
    private int servicesWithMethodHandlersCount;

    /// <summary>
    /// Keyed by listener parameter type; each list keeps registration order, which is also
    /// invocation order.
    /// </summary>
    private readonly Dictionary<Type, List<PacketListenerMethod>> packetListeners =
      new Dictionary<Type, List<PacketListenerMethod>>();

    public DefaultPacketReceivedService ()
    {
      this.receivedPacketsQueue = new Queue<Packet>();
    }

    /// <summary>
    /// The injected fields must be set before this runs, since it reads injector,
    /// monoBehaviourWrapper and connection.
    /// </summary>
    public void Initialize ()
    {
      RegisterInjectorPacketListeners();

      Debug.Log(string.Format("Packet Received Service Initialized with {0} packets on {1} services with a total of {2} method handlers",
        packetListeners.Count, servicesWithMethodHandlersCount, methodHandlersCount));

      monoBehaviourWrapper.OnUpdateEvent += ExecuteReceivedPacketTask;
      connection.OnDisconnectedEvent += ClearReceivedPacketsQueue;
    }

    private void RegisterInjectorPacketListeners ()
    {
      Type type = injector.GetType();
      // Reflection returns only fields visible on the injector's runtime type; private fields
      // declared in its base classes are not returned.
      FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
      foreach (FieldInfo info in fields)
      {
        // Counts services, once per field whose object has at least one listener method.
        if (RegisterPacketListeners(info.GetValue(injector)))
          servicesWithMethodHandlersCount++;
      }
    }

    public bool RegisterPacketListeners (object objectInstance)
    {
      Type type = objectInstance.GetType();
      // Private methods declared in base classes are not returned, so private listeners must sit
      // on the concrete type; inherit true lets overrides keep the attribute.
      var methods = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

      bool containsPacketListener = false;
      foreach (MethodInfo methodInfo in methods)
      {
        if (Attribute.GetCustomAttribute(methodInfo, typeof(PacketListener), true) != null)
        {
          containsPacketListener = true;
          RegisterPacketListenerMethod(objectInstance, methodInfo, type);
        }
      }
      return containsPacketListener;
    }

    private void RegisterPacketListenerMethod (object packetHandlerInstance, MethodInfo method, Type type)
    {
      ParameterInfo[] parameters = method.GetParameters();
      // A method with any other parameter count is logged and skipped, though
      // RegisterPacketListeners still returns true for it.
      if (parameters.Length == 1)
      {
        Type parameterType = parameters[0].ParameterType;

        List<PacketListenerMethod> packetListenerMethods;
        if (!packetListeners.ContainsKey(parameterType))
        {
          packetListenerMethods = packetListeners[parameterType] = new List<PacketListenerMethod>();
        }
        else
        {
          packetListenerMethods = packetListeners[parameterType];
        }

        // Registering the same instance twice adds a second entry, so its method then runs twice
        // per packet.
        packetListenerMethods.Add(new PacketListenerMethod(packetHandlerInstance, method));
        
        methodHandlersCount++;
      }
      else
      {
        Debug.LogError(string.Format("PacketListener Method: {0}#{1} Does not have 1 parameter!", type.FullName, method.Name));
      }
    }

    public void UnregisterPacketListeners (object objectInstance)
    {
      foreach (List<PacketListenerMethod> packetListenerMethods in packetListeners.Values)
      {
        // Emptied lists stay in the map, so a packet of that type then logs "0 packet listeners"
        // rather than the no-handler warning.
        packetListenerMethods.RemoveAll(p => p.PacketListenerInstance == objectInstance);
      }
    }

    /// <summary>
    /// The size prefix counts its own 2 bytes, so a prefix of 10 means 8 bytes of id and body
    /// follow. In Start state the prefix is read; in Continue state the position is already past
    /// it, so it is not read again.
    /// </summary>
    public void HandleReceivedPacket (ReadStateObject readStateObject)
    {
      ByteBuffer readBuffer = readStateObject.ReadBuffer;

      if (readStateObject.ReadState == ReadState.Start)
      {
        int length = readBuffer.getShort();
        readStateObject.ReadingPacketSize = length - 2;

        // A size below zero, or one that could never fit in the space after the header, discards
        // the whole buffer and leaves the state at Start. For example, a prefix of 1 gives a size
        // of -1 and is rejected.
        if (readStateObject.ReadingPacketSize < 0 || readStateObject.ReadingPacketSize > readBuffer.Capacity - readBuffer.Position)
        {
          Debug.LogError("Received packet with invalid size: " + length);
          readBuffer.clear();
          readBuffer.limit(0);
          return;
        }
      }

      // With a size of 8 and 5 bytes unread, the state becomes Continue and nothing is consumed
      // until a later receive raises the limit.
      if (readBuffer.remaining() < readStateObject.ReadingPacketSize)
      {
        readStateObject.ReadState = ReadState.Continue;

        return;
      }

      ParsePacket(readBuffer, readStateObject.ReadingPacketSize);

      CleanupBuffer(readBuffer);

      // Continue packet reading process. 
      readStateObject.ReadState = ReadState.Start;

      // Read another packet if we filled the buffer with more packets
      if (readBuffer.hasRemaining())
      {
        // Each call consumes one packet, so a receive holding three packets recurses twice.
        HandleReceivedPacket(readStateObject);
      }
    }

    private void ParsePacket (ByteBuffer readBuffer, int packetSize)
    {
      // limit internal readBuffer's limit so the packetfactory only knows of the packet
      ByteBuffer packetReadBuffer = (ByteBuffer)readBuffer.slice().limit(packetSize);
      Packet packet = null;
      try
      {
        // A throwing factory is logged and the packet dropped, but the position still skips
        // packetSize bytes so the stream stays aligned.
        packet = packetFactory.CreatePacket(packetReadBuffer);
      }
      catch (Exception e)
      {
        Debug.LogError("Error reading packet: " + e);
      }

      if (packet != null)
      {
        // make sure the factory read the entire packet
        if (packetReadBuffer.hasRemaining())
        {
          // A packet whose reader consumed fewer bytes than its declared size is dropped rather
          // than queued.
          Debug.LogError("Packet not fully read!: " + packetReadBuffer);
        }
        else
        {
          QueueIncomingPacket(packet);
        }
      }

      // set readers position to process the following packet
      readBuffer.position(readBuffer.Position + packetSize);
    }

    /// <summary>
    /// Leftover bytes of a partial packet are kept for the next receive. Otherwise the buffer is
    /// reset with limit 0, so the next receive writes from index 0.
    /// </summary>
    private void CleanupBuffer (ByteBuffer readBuffer)
    {
      if (readBuffer.hasRemaining())
      {
        readBuffer.compactForReading();
      }
      else
      {
        readBuffer.clear();
        readBuffer.limit(0);
      }
    }

    #region Queue Methods

    protected void QueueIncomingPacket (Packet packet)
    {
      lock (receivedPacketsQueue)
      {
        receivedPacketsQueue.Enqueue(packet);
      }
    }

    /// <summary>
    /// Runs on disconnect and drops queued packets, keeping only PacketForceHandledAfterDC
    /// instances, in their original order.
    /// </summary>
    public void ClearReceivedPacketsQueue ()
    {
      lock (receivedPacketsQueue)
      {
        List<Packet> packetsToReadd = new List<Packet>();
        while (receivedPacketsQueue.Count > 0)
        {
          var packet = receivedPacketsQueue.Dequeue();
          if (packet is PacketForceHandledAfterDC)
          {
            packetsToReadd.Add(packet);
          }
        }
        foreach (var packet in packetsToReadd)
        {
          receivedPacketsQueue.Enqueue(packet);
        }
      }
    }

    #endregion

    /// <summary>
    /// Pauses or resumes execution of received packages.
    /// </summary>
    public void SetPausePacketExecution (bool pause)
    {
      IsExecutionPaused = pause;
    }

    #region Packet Execution Methods

    public void ExecuteReceivedPacketTask ()
    {
      if (!IsExecutionPaused)
      {
        executeReceivedPackets();
      }
    }

    private void executeReceivedPackets ()
    {
      // Drains until empty, so packets queued by the receive thread during draining run in the
      // same update.
      while (receivedPacketsQueue.Count > 0)
      {
        Packet packet;
        lock (receivedPacketsQueue)
        {
          packet = receivedPacketsQueue.Dequeue();
        }
        ExecutePacket(packet);
      }
    }

    /// <summary>
    /// Walks from the runtime type up through its base types, so a packet derived from Packet
    /// reaches its own listeners and then any Packet listeners. The warning fires only when the
    /// exact type has no entry. Listener exceptions surface wrapped from MethodInfo.Invoke.
    /// </summary>
    protected void ExecutePacket (Packet packet)
    {
      Type packetType = packet.GetType();
      Type type = packetType;
      while (type != null)
      {
        if (packetListeners.ContainsKey(type))
        {
          List<PacketListenerMethod> packetListenerMethods = packetListeners[type];
          foreach (var packetListenerMethod in packetListenerMethods)
          {
            packetListenerMethod.Invoke(packet);
          }
          Debug.Log(string.Format("Executed packet: {0} to {1} packet listeners. Listening for type {2}", packet.GetType().FullName, packetListenerMethods.Count, type.FullName));
        }
        else if (type == packetType)
        {
          Debug.LogWarning(string.Format("Recieved Packet {0} which has no packet handlers?!", packetType.FullName));
        }
        type = type.BaseType;
      }
    }

    /// <summary>
    /// Pairs a listener object with its method; UnregisterPacketListeners matches on the object by
    /// reference.
    /// </summary>
    private class PacketListenerMethod
    {
      internal readonly object PacketListenerInstance;
      private readonly MethodInfo packetListenerMethod;

      public PacketListenerMethod (object packetListenerInstance, MethodInfo packetListenerMethod)
      {
        this.PacketListenerInstance = packetListenerInstance;
        this.packetListenerMethod = packetListenerMethod;
      }

      /// <summary>
      /// The packet is passed as the single argument that registration required.
      /// </summary>
      internal void Invoke (params object[] parameters)
      {
        this.packetListenerMethod.Invoke(PacketListenerInstance, parameters);
      }
    }
    #endregion
  }
}
