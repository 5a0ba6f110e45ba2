namespace Toolbox.Network.Packets
{
  /// <summary>
  /// Marks a received packet that is still handled after a disconnect clears the received queue.
  /// </summary>
  public interface PacketForceHandledAfterDC
  {
  }
}
