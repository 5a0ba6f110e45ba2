using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// GC request to set player on ranking of war over planet
/// </summary>
public class CM_REQUEST_RANKING:Packet{/// <summary>
/// the war over planet's planet id
/// </summary>
public int planetId;public RankingFilter filter;public CM_REQUEST_RANKING():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){planetId=protocol.ReadInt(buffer);filter=(RankingFilter)protocol.ReadEnum(buffer,typeof(RankingFilter));}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteInt(buffer,planetId);protocol.WriteByte(buffer,(byte)filter);}}}
