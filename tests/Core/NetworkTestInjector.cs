/*
 * Provides the network services for the core tests on one injector component. TestPacketFactory
 * supplies the test packets' ids, and TestPacketListener takes the game listener's place, keeping
 * each TestPacket it is handed, in arrival order, for the tests to inspect.
 */
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;

namespace Mech.Tests.Core
{
  public class TestPacketListener
  {
    public readonly List<TestPacket> Received = new List<TestPacket>();

    /// <summary>
    /// Marked as a packet listener for TestPacket; PacketTests expects DerivedTestPacket to reach
    /// it too.
    /// </summary>
    [PacketListener]
    private void OnTestPacket (TestPacket packet)
    {
      Received.Add(packet);
    }
  }

  /// <summary>
  /// The network part of the game's injector, with a listener service in place of the game's.
  /// </summary>
  public class NetworkTestInjector : MilaDexInjector
  {
    [Dependency] private PacketFactory packetFactory = new TestPacketFactory();
    [Dependency] private Protocol protocol = new DefaultProtocol();
    [Dependency] private SocketProvider socketProvider = new SocketProvider();
    [Dependency] private ConnectionFactory connection = new DefaultConnectionFactory();
    [Dependency] private PacketReceivedService packetReceivedService = new DefaultPacketReceivedService();
    [Dependency] private TestPacketListener listener = new TestPacketListener();

    public PacketFactory PacketFactory => packetFactory;
    public Protocol Protocol => protocol;
    public Connection Connection => connection.GetConnection();
    public PacketReceivedService PacketReceivedService => packetReceivedService;
    public TestPacketListener Listener => listener;
  }
}
