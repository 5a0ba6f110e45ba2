/*
 * Each call makes a new IPv4 TCP socket with NoDelay set, which disables Nagle batching, wrapped
 * with the injected receive service and update source.
 */
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using Toolbox.Unity;
using UnityEngine;
using System.Net.Sockets;

namespace Toolbox.Network
{
  public class SocketProvider
  {

    [Inject]
    private PacketReceivedService packetReceivedService;

    [Inject]
    private MonoBehaviourWrapper monoBehaviourWrapper;

    public Socket GetSocket ()
    {
      return new DotNetSocketWrapper(new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true }, packetReceivedService, monoBehaviourWrapper);
    }

  }
}
