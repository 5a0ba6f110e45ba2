/*
 * Unpacks a batched server packet and hands each contained packet, in array order, to the
 * inherited ExecutePacket one at a time.
 */
using Mech.Network.Packets;
using Toolbox.Network.Packets;
using UnityEngine;

namespace Mech.Network
{
    public class MechPacketReceivedService : DefaultPacketReceivedService
    {
        [PacketListener]
        private void OnReceiveBatchedPacket(SM_BATCHED_PACKET batchedPacket)
        {
            Debug.Log("Recieved Batched Packet with packet count: " + batchedPacket.packets.Length);
            
            foreach (Packet packet in batchedPacket.packets)
            {
                ExecutePacket(packet);
            }
        }
    }
}
