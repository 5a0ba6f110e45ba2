namespace Toolbox.Network.Packets
{
  /// <summary>
  /// Marks a packet the connection sends while the client is still loading; every other packet is
  /// held back until the client is fully loaded.
  /// </summary>
  public interface PreloadingPacket
  {
  }
}
