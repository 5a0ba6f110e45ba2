namespace Toolbox.Network.Packets
{
  /// <summary>
  /// Takes the bytes a socket received, turns them into packets and hands those to their listeners
  /// on the main thread.
  /// </summary>
  public interface PacketReceivedService
  {
    /// <summary>
    /// Called on the socket's thread after bytes were appended to the read state's buffer.
    /// </summary>
    void HandleReceivedPacket (ReadStateObject readStateObject);

    /// <summary>
    /// Runs the packets received so far; called on the main thread.
    /// </summary>
    void ExecuteReceivedPacketTask ();
  }
}
