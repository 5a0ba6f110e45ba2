using System;
using System.Buffers.Binary;
using Toolbox.Network.Buffer.Exception;

namespace Toolbox.Network.Buffer
{
  /// <summary>
  /// Byte buffer in the manner of Java NIO: a fixed-capacity window on a byte array with a position
  /// and a limit. Relative get/put calls move the position; multi-byte values are big-endian.
  /// </summary>
  public class ByteBuffer
  {
    private readonly byte[] bytes;

    /// <summary>
    /// Index in the backing array of this buffer's first byte; non-zero only for slices.
    /// </summary>
    private readonly int offset;

    private readonly int capacity;
    private int limitIndex;
    private int positionIndex;

    private ByteBuffer (byte[] bytes, int offset, int capacity)
    {
      this.bytes = bytes;
      this.offset = offset;
      this.capacity = capacity;
      this.limitIndex = capacity;
    }

    /// <summary>
    /// A new buffer with position 0 and limit at the capacity.
    /// </summary>
    public static ByteBuffer allocate (int capacity)
    {
      if (capacity < 0)
      {
        throw new IllegalArgumentException("Negative capacity: " + capacity);
      }
      return new ByteBuffer(new byte[capacity], 0, capacity);
    }

    public int Capacity
    {
      get { return capacity; }
    }

    public int Limit
    {
      get { return limitIndex; }
    }

    public int Position
    {
      get { return positionIndex; }
    }

    /// <summary>
    /// A position beyond the new limit is moved back to the limit.
    /// </summary>
    public ByteBuffer limit (int newLimit)
    {
      if (newLimit < 0 || newLimit > capacity)
      {
        throw new IllegalArgumentException("Limit " + newLimit + " outside 0.." + capacity);
      }
      limitIndex = newLimit;
      if (positionIndex > limitIndex)
      {
        positionIndex = limitIndex;
      }
      return this;
    }

    public ByteBuffer position (int newPosition)
    {
      if (newPosition < 0 || newPosition > limitIndex)
      {
        throw new IllegalArgumentException("Position " + newPosition + " outside 0.." + limitIndex);
      }
      positionIndex = newPosition;
      return this;
    }

    /// <summary>
    /// The whole backing array; a slice shares it with the buffer it was cut from.
    /// </summary>
    public byte[] array ()
    {
      return bytes;
    }

    /// <summary>
    /// Turns written data into readable data: the limit goes to the position, the position to 0.
    /// </summary>
    public ByteBuffer flip ()
    {
      limitIndex = positionIndex;
      positionIndex = 0;
      return this;
    }

    /// <summary>
    /// Position 0 and limit at the capacity; the bytes themselves are kept.
    /// </summary>
    public ByteBuffer clear ()
    {
      positionIndex = 0;
      limitIndex = capacity;
      return this;
    }

    /// <summary>
    /// A new buffer over the remaining bytes, sharing the backing array: its position is 0 and its
    /// limit and capacity are the remaining count.
    /// </summary>
    public ByteBuffer slice ()
    {
      return new ByteBuffer(bytes, offset + positionIndex, remaining());
    }

    /// <summary>
    /// Moves the unread bytes to the start and stays readable: position 0, limit at their count,
    /// so further bytes can be appended behind the limit.
    /// </summary>
    public ByteBuffer compactForReading ()
    {
      int count = remaining();
      Array.Copy(bytes, offset + positionIndex, bytes, offset, count);
      positionIndex = 0;
      limitIndex = count;
      return this;
    }

    public int remaining ()
    {
      return limitIndex - positionIndex;
    }

    public bool hasRemaining ()
    {
      return positionIndex < limitIndex;
    }

    public byte get ()
    {
      return bytes[Advance(1)];
    }

    public ByteBuffer get (byte[] dst, int dstOffset, int length)
    {
      Array.Copy(bytes, Advance(length), dst, dstOffset, length);
      return this;
    }

    public ByteBuffer put (byte value)
    {
      bytes[AdvanceForWrite(1)] = value;
      return this;
    }

    public ByteBuffer put (byte[] src)
    {
      Array.Copy(src, 0, bytes, AdvanceForWrite(src.Length), src.Length);
      return this;
    }

    public short getShort ()
    {
      return BinaryPrimitives.ReadInt16BigEndian(new ReadOnlySpan<byte>(bytes, Advance(2), 2));
    }

    public ByteBuffer putShort (short value)
    {
      BinaryPrimitives.WriteInt16BigEndian(new Span<byte>(bytes, AdvanceForWrite(2), 2), value);
      return this;
    }

    public char getChar ()
    {
      return (char) BinaryPrimitives.ReadUInt16BigEndian(new ReadOnlySpan<byte>(bytes, Advance(2), 2));
    }

    public ByteBuffer putChar (char value)
    {
      BinaryPrimitives.WriteUInt16BigEndian(new Span<byte>(bytes, AdvanceForWrite(2), 2), value);
      return this;
    }

    public int getInt ()
    {
      return BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(bytes, Advance(4), 4));
    }

    public ByteBuffer putInt (int value)
    {
      BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(bytes, AdvanceForWrite(4), 4), value);
      return this;
    }

    public long getLong ()
    {
      return BinaryPrimitives.ReadInt64BigEndian(new ReadOnlySpan<byte>(bytes, Advance(8), 8));
    }

    public ByteBuffer putLong (long value)
    {
      BinaryPrimitives.WriteInt64BigEndian(new Span<byte>(bytes, AdvanceForWrite(8), 8), value);
      return this;
    }

    public float getFloat ()
    {
      return BinaryPrimitives.ReadSingleBigEndian(new ReadOnlySpan<byte>(bytes, Advance(4), 4));
    }

    public ByteBuffer putFloat (float value)
    {
      BinaryPrimitives.WriteSingleBigEndian(new Span<byte>(bytes, AdvanceForWrite(4), 4), value);
      return this;
    }

    public double getDouble ()
    {
      return BinaryPrimitives.ReadDoubleBigEndian(new ReadOnlySpan<byte>(bytes, Advance(8), 8));
    }

    public ByteBuffer putDouble (double value)
    {
      BinaryPrimitives.WriteDoubleBigEndian(new Span<byte>(bytes, AdvanceForWrite(8), 8), value);
      return this;
    }

    public override string ToString ()
    {
      return string.Format("ByteBuffer[pos={0} lim={1} cap={2}]", positionIndex, limitIndex, capacity);
    }

    /// <summary>
    /// Moves the position past count readable bytes and returns the array index of the first one;
    /// the position stays put when fewer remain.
    /// </summary>
    private int Advance (int count)
    {
      if (count < 0 || remaining() < count)
      {
        throw new BufferUnderflowException(count, remaining());
      }
      int index = offset + positionIndex;
      positionIndex += count;
      return index;
    }

    private int AdvanceForWrite (int count)
    {
      if (remaining() < count)
      {
        throw new BufferOverflowException(count, remaining());
      }
      int index = offset + positionIndex;
      positionIndex += count;
      return index;
    }
  }
}
