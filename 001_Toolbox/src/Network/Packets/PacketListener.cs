/*
 * Attribute marking methods that the packet service registers as listeners.
 */
using System;

namespace Toolbox.Network.Packets
{
  [AttributeUsage(AttributeTargets.Method)]
  public class PacketListener : Attribute
  {
    public PacketListener ()
    {
    }
  }
}
