using Toolbox.Network.Buffer;

namespace Toolbox.Network
{
  /// <summary>
  /// Stores the state of reading a packet and meta info about it such as its packet size i.e: amount of bytes a packet is
  /// </summary>
  public class ReadStateObject
  {
    private const int DEFAULT_LIMIT = 0;

    public readonly ByteBuffer ReadBuffer;
    public ReadState ReadState;

    public int ReadingPacketSize;

    public ReadStateObject ()
    {
      ReadState = ReadState.Start;
      // 32768 bytes bounds the largest packet a single read state can take.
      ReadBuffer = ByteBuffer.allocate(32768);
      // A limit of 0 marks the buffer as empty until the first receive advances it.
      ReadBuffer.limit(DEFAULT_LIMIT);
    }
  }
}
