using System;
using System.Net;

namespace Toolbox.Network
{
  /// <summary>
  /// A client stream socket; received bytes go to the packet received service it was built with.
  /// </summary>
  public interface Socket
  {
    bool Connected { get; }

    /// <summary>
    /// The third argument is a byte count.
    /// </summary>
    void BeginSend (byte[] byteArray, int startIndex, int endIndex);

    void Send (byte[] byteArray, int startIndex, int endIndex);

    /// <summary>
    /// Connects in the background; the callback runs on a pool thread when the attempt ends.
    /// </summary>
    void BeginConnect (IPEndPoint ipEndPoint, Action<bool> OnConnectedResult);

    void Connect (IPEndPoint ipEndPoint, Action<bool> OnConnectedResult);

    void Shutdown ();

    void Disconnect (bool reuse = false);

    void Close ();
  }
}
