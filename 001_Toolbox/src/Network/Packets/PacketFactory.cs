using Toolbox.Network.Buffer;

namespace Toolbox.Network.Packets
{
  /// <summary>
  /// Maps packet types to their wire ids and builds packets from received bytes.
  /// </summary>
  public interface PacketFactory
  {
    /// <summary>
    /// Reads the 2-byte id at the buffer's position, then the body; null for an unknown id.
    /// </summary>
    Packet CreatePacket (ByteBuffer readBuffer);

    PacketId GetPacketId (Packet packet);
  }
}
