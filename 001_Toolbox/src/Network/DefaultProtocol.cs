/*
 * Reads and writes the wire encoding that packets use on a ByteBuffer. Primitives map one to one
 * onto the buffer's get and put calls, strings and byte arrays carry a 16-bit length prefix, and
 * enums travel as a one-byte index. Nested packets go through the injected PacketFactory, which
 * reads the id and then the body. No field is tagged, so a packet's write and read methods must
 * call these in the same order.
 */
using System;
using Toolbox.Network.Buffer;
using System.Text;
using Toolbox.Injection;
using Toolbox.Network.Packets;
using UnityEngine;

namespace Toolbox.Network
{
  [Singleton]
  public class DefaultProtocol : Protocol
  {
    private static readonly byte TRUE = 1;
    private static readonly byte FALSE = 0;

    [Inject]
    [Toolbox.DependencyInjection.Inject]
    protected PacketFactory PacketFactory;

    /// <summary>
    /// The id is a single byte here, and WritePacketId keeps only the low 8 bits of the int, so 300
    /// would be written as 44.
    /// </summary>
    public int ReadPacketId (ByteBuffer byteBuffer)
    {
      return byteBuffer.get();
    }

    public void WritePacketId (ByteBuffer byteBuffer, int value)
    {
      WriteByte(byteBuffer, value);
    }

    public bool ReadBool (ByteBuffer byteBuffer)
    {
      // Only the exact byte 1 reads as true; any other value, such as 2, reads as false.
      return byteBuffer.get() == 1;
    }

    public void WriteBool (ByteBuffer byteBuffer, bool value)
    {
      byteBuffer.put(value ? TRUE : FALSE);
    }

    public byte ReadByte (ByteBuffer byteBuffer)
    {
      return byteBuffer.get();
    }

    public void WriteByte (ByteBuffer byteBuffer, int value)
    {
      byteBuffer.put((byte) value);
    }

    public short ReadShort (ByteBuffer byteBuffer)
    {
      return byteBuffer.getShort();
    }

    public void WriteShort (ByteBuffer byteBuffer, int value)
    {
      byteBuffer.putShort((short) value);
    }

    public int ReadInt (ByteBuffer byteBuffer)
    {
      return byteBuffer.getInt();
    }

    public void WriteInt (ByteBuffer byteBuffer, int value)
    {
      byteBuffer.putInt(value);
    }

    public long ReadLong (ByteBuffer byteBuffer)
    {
      return byteBuffer.getLong();
    }

    public void WriteLong (ByteBuffer byteBuffer, long value)
    {
      byteBuffer.putLong(value);
    }

    public float ReadFloat (ByteBuffer byteBuffer)
    {
      return byteBuffer.getFloat();
    }

    public void WriteFloat (ByteBuffer byteBuffer, float value)
    {
      byteBuffer.putFloat(value);
    }

    public double ReadDouble (ByteBuffer byteBuffer)
    {
      return byteBuffer.getDouble();
    }

    public void WriteDouble (ByteBuffer byteBuffer, double value)
    {
      byteBuffer.putDouble(value);
    }

    public string ReadString (ByteBuffer buf)
    {
      // The prefix counts chars rather than bytes, and each char is read back with getChar.
      int length = ReadShort(buf);
      var sb = new StringBuilder(length);
      while (length-- > 0)
      {
        sb.Append(buf.getChar());
      }
      return sb.ToString();
    }

    public void WriteString (ByteBuffer buf, string value)
    {
      // A null string is written as length 0, so it reads back as an empty string.
      int length = value == null ? 0 : value.Length;

      WriteShort(buf, length);

      for (int i = 0; i < length; i++)
      {
        buf.putChar(value[i]);
      }
    }

    public byte[] ReadBytes (ByteBuffer buf)
    {
      short length = buf.getShort();
      // The length is checked against the unread bytes before allocating, so a prefix of 100 with
      // only 40 bytes left throws FormatException instead of over-reading.
      if (length < 0 || length > buf.remaining())
      {
        throw new FormatException(string.Format("Invalid byte array length: {0}", length));
      }
      byte[] bytes = new byte[length];
      buf.get(bytes, 0, bytes.Length);
      return bytes;
    }

    public void WriteBytes (ByteBuffer buf, byte[] value)
    {
      // An oversized array is logged and skipped, so not even the length prefix is written.
      if (value.Length > short.MaxValue)
      {
        Debug.LogError(string.Format("Attempted to write bytes greated than max protocol size of SHORT: {0}", short.MaxValue));
        return;
      }
      
      buf.putShort((short)value.Length);
      buf.put(value);
    }

    public Enum ReadEnum (ByteBuffer buf, Type enumType)
    {
      // The byte is a position in Enum.GetValues order, not the underlying value. For enum { A =
      // 5, B = 10 }, byte 1 reads B. An index past the end makes GetValue throw.
      int index = ReadByte(buf);
      Array enumValues = Enum.GetValues(enumType);
      return (Enum)enumValues.GetValue(index);
    }

    /// <summary>
    /// The factory reads a 2-byte id and then the body. The cast throws if the created packet is
    /// not a T, and an unknown id yields null.
    /// </summary>
    public T ReadPacket<T> (ByteBuffer buf) where T : Packet
    {
      return (T) PacketFactory.CreatePacket(buf);
    }

    /// <summary>
    /// A nested packet is written as its id plus its data, with no size prefix. The id comes from
    /// the factory's registry, so the packet type must be registered.
    /// </summary>
    public void WritePacket (ByteBuffer buf, Packet packet)
    {
      packet.SetPacketId(PacketFactory.GetPacketId(packet));
      packet.WritePacketBody(this, buf);
    }
  }
}
