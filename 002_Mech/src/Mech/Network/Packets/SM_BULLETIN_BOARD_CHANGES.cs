using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{// Server responds with the #of New messages since last BB (LastMessageId) and #of total messages on BB
/// <summary>
/// Two ints in fixed order, changesCount then allMessagesCount; swapping them on one side silently
/// mixes up the counts.
/// </summary>
public class SM_BULLETIN_BOARD_CHANGES:Packet{public int changesCount;public int allMessagesCount;public SM_BULLETIN_BOARD_CHANGES():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){changesCount=protocol.ReadInt(buffer);allMessagesCount=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteInt(buffer,changesCount);protocol.WriteInt(buffer,allMessagesCount);}}}
