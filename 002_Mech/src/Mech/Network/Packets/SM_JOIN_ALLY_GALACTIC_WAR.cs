using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// reply for join galactic war with allying playerOid
/// </summary>
public class SM_JOIN_ALLY_GALACTIC_WAR:Packet{public AllyJoinGalacticWarResult result;public SM_JOIN_ALLY_GALACTIC_WAR():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){result=(AllyJoinGalacticWarResult)protocol.ReadEnum(buffer,typeof(AllyJoinGalacticWarResult));}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)result);}}}
