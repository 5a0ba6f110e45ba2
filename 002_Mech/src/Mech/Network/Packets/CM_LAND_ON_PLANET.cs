using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// landing on planet
/// </summary>
public class CM_LAND_ON_PLANET:Packet{/// <summary>
/// ship that will land on planet
/// </summary>
public long shipOid;/// <summary>
/// landing planet id
/// </summary>
public int planetId;public CM_LAND_ON_PLANET():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){shipOid=protocol.ReadLong(buffer);planetId=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteLong(buffer,shipOid);protocol.WriteInt(buffer,planetId);}}}
