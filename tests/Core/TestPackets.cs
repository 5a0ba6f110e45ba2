/*
 * Defines the packets the network tests send and the factory that numbers them. Each
 * ReadPacketData must read fields in the same order and widths that WritePacketData writes them.
 */
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;

namespace Mech.Tests.Core
{
  public enum TestKind
  {
    None,
    Small,
    Large
  }

  public class ChildPacket : Packet
  {
    public int value;
    public string label;

    protected override void ReadPacketData (Protocol protocol, ByteBuffer buffer)
    {
      value = protocol.ReadInt(buffer);
      label = protocol.ReadString(buffer);
    }

    protected override void WritePacketData (Protocol protocol, ByteBuffer buffer)
    {
      protocol.WriteInt(buffer, value);
      protocol.WriteString(buffer, label);
    }
  }

  public class TestPacket : Packet
  {
    public string name;
    public string missing;
    public TestKind kind;
    public long[] values;
    public ChildPacket child;
    public bool flag;
    public double ratio;

    protected override void ReadPacketData (Protocol protocol, ByteBuffer buffer)
    {
      name = protocol.ReadString(buffer);
      missing = protocol.ReadString(buffer);
      kind = (TestKind) protocol.ReadEnum(buffer, typeof(TestKind));
      values = new long[buffer.getShort()];
      for (int i = 0; i < values.Length; i++)
      {
        values[i] = protocol.ReadLong(buffer);
      }
      child = protocol.ReadPacket<ChildPacket>(buffer);
      flag = protocol.ReadBool(buffer);
      ratio = protocol.ReadDouble(buffer);
    }

    protected override void WritePacketData (Protocol protocol, ByteBuffer buffer)
    {
      protocol.WriteString(buffer, name);
      protocol.WriteString(buffer, missing);
      // The enum goes out as one byte; ReadEnum is given the enum type to turn it back into a
      // TestKind.
      protocol.WriteByte(buffer, (byte) kind);
      protocol.WriteShort(buffer, values.Length);
      foreach (long value in values)
      {
        protocol.WriteLong(buffer, value);
      }
      protocol.WritePacket(buffer, child);
      protocol.WriteBool(buffer, flag);
      protocol.WriteDouble(buffer, ratio);
    }
  }

  public class DerivedTestPacket : TestPacket
  {
  }

  /// <summary>
  /// The PreloadingPacket marker lets this packet through before the client is fully loaded, as
  /// ConnectionTests checks.
  /// </summary>
  public class PreloadTestPacket : ChildPacket, PreloadingPacket
  {
  }

  public class TestPacketFactory : PacketFactoryImpl
  {
    protected override void RegisterPackets ()
    {
      // ConnectionTests reads these ids off the wire: 3 for the preloading packet, 0 for
      // ChildPacket. DerivedTestPacket has its own id, so it reads back as its own type.
      RegisterPacket<ChildPacket>(0);
      RegisterPacket<TestPacket>(1);
      RegisterPacket<DerivedTestPacket>(2);
      RegisterPacket<PreloadTestPacket>(3);
    }
  }
}
