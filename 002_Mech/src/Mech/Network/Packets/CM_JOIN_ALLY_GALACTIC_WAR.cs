using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// join galactic war procedure with allying playerOid
/// </summary>
public class CM_JOIN_ALLY_GALACTIC_WAR:Packet{public long playerOid;public CM_JOIN_ALLY_GALACTIC_WAR():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){playerOid=protocol.ReadLong(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteLong(buffer,playerOid);}}}
