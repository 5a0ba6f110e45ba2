using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{// GC asks for the number of new messages on the BB since last time it checked
/// <summary>
/// Has no payload; the reply comes back in SM_BULLETIN_BOARD_CHANGES with the counts.
/// </summary>
public class CM_BULLETIN_BOARD_CHANGES:Packet{public CM_BULLETIN_BOARD_CHANGES():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){;}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){;}}}
