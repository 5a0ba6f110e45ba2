using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// an event represinting the finish of the war over planet
/// </summary>
public class SM_WAR_OVER_PLANET_FINISHED:Packet{public int planetId;public bool neutralized;public Faction victoriousSide;public int rank;public SM_WAR_OVER_PLANET_FINISHED():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){planetId=protocol.ReadInt(buffer);neutralized=protocol.ReadBool(buffer);victoriousSide=(Faction)protocol.ReadEnum(buffer,typeof(Faction));rank=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteInt(buffer,planetId);protocol.WriteBool(buffer,neutralized);protocol.WriteByte(buffer,(byte)victoriousSide);protocol.WriteInt(buffer,rank);}}}
