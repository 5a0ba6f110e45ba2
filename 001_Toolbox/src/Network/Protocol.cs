/*
 * Declares how packets encode their values on a ByteBuffer; Connection passes its injected
 * Protocol, with a freshly allocated buffer, to each packet's WritePacket when sending.
 */
using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Toolbox.Network
{
  /// <summary>
  /// Encoding of the values packets are made of; each Read method reads what its Write method wrote.
  /// </summary>
  public interface Protocol
  {
    bool ReadBool (ByteBuffer byteBuffer);

    void WriteBool (ByteBuffer byteBuffer, bool value);

    byte ReadByte (ByteBuffer byteBuffer);

    /// <summary>
    /// Takes an int rather than a byte, so callers need no cast.
    /// </summary>
    void WriteByte (ByteBuffer byteBuffer, int value);

    short ReadShort (ByteBuffer byteBuffer);

    void WriteShort (ByteBuffer byteBuffer, int value);

    int ReadInt (ByteBuffer byteBuffer);

    void WriteInt (ByteBuffer byteBuffer, int value);

    long ReadLong (ByteBuffer byteBuffer);

    void WriteLong (ByteBuffer byteBuffer, long value);

    float ReadFloat (ByteBuffer byteBuffer);

    void WriteFloat (ByteBuffer byteBuffer, float value);

    double ReadDouble (ByteBuffer byteBuffer);

    void WriteDouble (ByteBuffer byteBuffer, double value);

    string ReadString (ByteBuffer buf);

    void WriteString (ByteBuffer buf, string value);

    /// <summary>
    /// Returns the Enum base type, so the caller passes the concrete enum type and casts the result
    /// to it.
    /// </summary>
    Enum ReadEnum (ByteBuffer buf, Type enumType);

    T ReadPacket<T> (ByteBuffer buf) where T : Packet;

    void WritePacket (ByteBuffer buf, Packet packet);
  }
}
