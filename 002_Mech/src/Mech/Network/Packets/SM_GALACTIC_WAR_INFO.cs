using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// information about galactic war
/// </summary>
public class SM_GALACTIC_WAR_INFO:Packet{public long galacticWarOid;public long startTime;public long endTime;public Faction side;public long joinPenaltyEndTime;public PlanetInfoPacket[]planets;public SM_GALACTIC_WAR_INFO():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){galacticWarOid=protocol.ReadLong(buffer);startTime=protocol.ReadLong(buffer);endTime=protocol.ReadLong(buffer);side=(Faction)protocol.ReadEnum(buffer,typeof(Faction));joinPenaltyEndTime=protocol.ReadLong(buffer);planets=new PlanetInfoPacket[buffer.getShort()];for(int i=0;i<planets.Length;i++){planets[i]=protocol.ReadPacket<PlanetInfoPacket>(buffer);}}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteLong(buffer,galacticWarOid);protocol.WriteLong(buffer,startTime);protocol.WriteLong(buffer,endTime);protocol.WriteByte(buffer,(byte)side);protocol.WriteLong(buffer,joinPenaltyEndTime);protocol.WriteShort(buffer,planets.Length);for(int i=0;i<planets.Length;i++){protocol.WritePacket(buffer,planets[i]);}}}}
