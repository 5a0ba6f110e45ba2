/*
 * Round-trips test packets through the injector's protocol without a socket. Write serializes a
 * packet into the bytes a connection sends. Receive feeds byte arrays into a ReadStateObject as
 * successive socket reads, then runs the received packets. Each test checks what
 * TestPacketListener collected, starting from a reset engine and a new NetworkTestInjector.
 */
using System;
using System.Buffers.Binary;
using System.Linq;
using Toolbox.Network;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
using UnityEngine;
using Xunit;

namespace Mech.Tests.Core
{
  /// <summary>
  /// A packet written through DefaultProtocol goes through the receive path (size prefix, factory,
  /// listeners) the way bytes from the socket do.
  /// </summary>
  public class PacketTests : IDisposable
  {
    private readonly NetworkTestInjector injector;

    public PacketTests ()
    {
      EngineHost.Reset();
      injector = new GameObject("Injector").AddComponent<NetworkTestInjector>();
    }

    public void Dispose ()
    {
      EngineHost.Reset();
    }

    [Fact]
    public void WrittenPacketReadsBackWithTheSameFields ()
    {
      TestPacket sent = NewPacket<TestPacket>();

      byte[] bytes = Write(sent);
      // The leading big-endian short is the packet's full length, its own two bytes included.
      Assert.Equal(bytes.Length, BinaryPrimitives.ReadInt16BigEndian(bytes));
      Receive(bytes);

      TestPacket received = Assert.Single(injector.Listener.Received);
      Assert.IsType<TestPacket>(received);
      Assert.Equal(sent.name, received.name);
      // A null string is expected to come back as an empty one.
      Assert.Equal("", received.missing);
      Assert.Equal(TestKind.Large, received.kind);
      Assert.Equal(sent.values, received.values);
      Assert.Equal(sent.child.value, received.child.value);
      Assert.Equal(sent.child.label, received.child.label);
      Assert.True(received.flag);
      Assert.Equal(sent.ratio, received.ratio);
    }

    [Fact]
    public void ListenerReceivesItsPacketTypeAndDerivedTypes ()
    {
      byte[] bytes = Write(NewPacket<TestPacket>()).Concat(Write(NewPacket<DerivedTestPacket>())).ToArray();

      Receive(bytes);

      Assert.Equal(new[] { typeof(TestPacket), typeof(DerivedTestPacket) },
                   injector.Listener.Received.Select(p => p.GetType()));
    }

    [Fact]
    public void PacketsSplitAcrossReadsAreJoined ()
    {
      byte[] first = Write(NewPacket<TestPacket>());
      byte[] bytes = first.Concat(Write(NewPacket<DerivedTestPacket>())).ToArray();

      // Splits the stream into three reads: 5 bytes, cutting into the first packet; then
      // first.Length bytes that finish it and begin the second; then the rest. With a 60-byte
      // first packet the reads are 5, 60 and the remainder.
      Receive(bytes.Take(5).ToArray(), bytes.Skip(5).Take(first.Length).ToArray(), bytes.Skip(5 + first.Length).ToArray());

      Assert.Equal(new[] { typeof(TestPacket), typeof(DerivedTestPacket) },
                   injector.Listener.Received.Select(p => p.GetType()));
      Assert.All(injector.Listener.Received, p => Assert.Equal("Ünïcode name", p.name));
    }

    private static T NewPacket<T> () where T : TestPacket, new()
    {
      return new T
      {
        name = "Ünïcode name",
        missing = null,
        kind = TestKind.Large,
        values = new long[] { 1, -2, long.MaxValue },
        child = new ChildPacket { value = -7, label = "child" },
        flag = true,
        ratio = 0.25
      };
    }

    /// <summary>
    /// The bytes Connection sends for the packet.
    /// </summary>
    private byte[] Write (Packet packet)
    {
      ByteBuffer buffer = ByteBuffer.allocate(1024);
      // The id comes from TestPacketFactory's registration and is set before writing, since it is
      // part of the written bytes.
      packet.SetPacketId(injector.PacketFactory.GetPacketId(packet));
      packet.WritePacket(injector.Protocol, buffer);
      return buffer.array().Take(buffer.Limit).ToArray();
    }

    /// <summary>
    /// Hands the reads to the received service as the socket does, then runs the received packets.
    /// </summary>
    private void Receive (params byte[][] reads)
    {
      ReadStateObject readState = new ReadStateObject();
      ByteBuffer buffer = readState.ReadBuffer;
      foreach (byte[] read in reads)
      {
        // Appends the read after the bytes still held, at the limit, and widens the limit, as
        // arriving socket data would. HandleReceivedPacket runs after each read, so the split test
        // needs incomplete packets kept for the next call.
        Array.Copy(read, 0, buffer.array(), buffer.Limit, read.Length);
        buffer.limit(buffer.Limit + read.Length);
        injector.PacketReceivedService.HandleReceivedPacket(readState);
      }
      injector.PacketReceivedService.ExecuteReceivedPacketTask();
    }
  }
}
