/*
 * Base for all packets. Subclasses supply ReadPacketData and WritePacketData, and the base adds
 * the framing. The factory sets PacketId before reading; for writing, PacketId must be set first,
 * as WritePacket in the protocol does.
 */
using Toolbox.DependencyInjection;
using Toolbox.Network.Buffer;
using Toolbox.Injection;
using UnityEngine;
using Toolbox.Unity;

namespace Toolbox.Network.Packets
{
  /// <summary>
  /// Base packet.
  /// </summary>
  public abstract class Packet
  {
    internal PacketId PacketId;

    protected Packet ()
    {
    }

    internal void SetPacketId (PacketId packetId)
    {
      this.PacketId = packetId;
    }

    internal void ReadPacket (Protocol protocol, ByteBuffer buffer)
    {
      ReadPacketData(protocol, buffer);
    }

    /// <summary>
    /// Writes a zero size placeholder, the id and the data; flip makes Limit the total length and
    /// rewinds, so the next WriteShort overwrites the placeholder. For example, 6 data bytes give a
    /// size of 10.
    /// </summary>
    internal void WritePacket (Protocol protocol, ByteBuffer byteBuffer)
    {
      protocol.WriteShort(byteBuffer, 0); //Packet size
      protocol.WriteShort(byteBuffer, PacketId.Id);

      WritePacketData(protocol, byteBuffer);

      byteBuffer.flip();

      protocol.WriteShort(byteBuffer, byteBuffer.Limit); //overrite packet size
      byteBuffer.position(0);

    }

    /// <summary>
    /// Writes the id and data with no size prefix, for packets nested inside another packet.
    /// </summary>
    public void WritePacketBody (Protocol protocol, ByteBuffer buffer)
    {
      protocol.WriteShort(buffer, PacketId.Id);
      WritePacketData(protocol, buffer);
    }

    protected abstract void ReadPacketData (Protocol protocol, ByteBuffer buffer);

    protected abstract void WritePacketData (Protocol protocol, ByteBuffer buffer);
  }
}
