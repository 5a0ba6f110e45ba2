/*
 * Two-way registry between short ids and packet types, filled by the subclass's RegisterPackets
 * during Initialize. CreatePacket reads a 2-byte id, instantiates the mapped type, stamps the id
 * on it and has it read its body through the injected Protocol. Unknown ids are logged and return
 * null.
 */
using System;
using Toolbox.DependencyInjection;
using Toolbox.Network.Buffer;
using System.Collections.Generic;
using UnityEngine;

namespace Toolbox.Network.Packets
{
  public abstract class PacketFactoryImpl : PacketFactory,  InitializeDependency
  {
    private readonly Dictionary<PacketId, Type> packetsTypeMap = new Dictionary<PacketId, Type>();
    private readonly Dictionary<Type, PacketId> packetIdsMap = new Dictionary<Type, PacketId>();

    [Inject] 
    protected Protocol protocol;

    public void Initialize ()
    {
      RegisterPackets();

      Debug.Log(string.Format("PacketFactory Initialized with {0} packets", packetsTypeMap.Count));
    }

    public Packet CreatePacket (ByteBuffer readBuffer)
    {
      PacketId packetId = new PacketId(readBuffer.getShort());
      Type type;
      if (!packetsTypeMap.TryGetValue(packetId, out type))
      {
        Debug.LogError("[PacketFactoryImpl] Packet "+packetId+" not found");
        return null;
      }
      
      // Activator.CreateInstance needs a public parameterless constructor, which each subclass
      // must declare because Packet's own is protected.
      var packet = (Packet) Activator.CreateInstance(type);
      packet.SetPacketId(packetId);
      packet.ReadPacket(protocol, readBuffer);

      return packet;
    }

    public PacketId GetPacketId (Packet packet)
    {
      // Throws KeyNotFoundException for a packet type that was never registered.
      return packetIdsMap[packet.GetType()];
    }

    protected void RegisterPacket<T> (short packetShortValue) where T : Packet
    {
      PacketId packetId = new PacketId(packetShortValue);
      // On a duplicate id the first registration is kept; a type registered under two ids resolves
      // to the later one in packetIdsMap.
      if (packetsTypeMap.ContainsKey(packetId))
      {
        Debug.LogError("[PacketFactoryImpl] Registered Packet"+packetId+" twice!");
      }
      else
      {
        Type packetType = typeof(T);
        packetsTypeMap[packetId] = packetType;
        packetIdsMap[packetType] = packetId;

      }
    }

    protected abstract void RegisterPackets();
  }
}
