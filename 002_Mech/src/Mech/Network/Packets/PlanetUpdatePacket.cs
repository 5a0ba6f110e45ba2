using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// planet state change info
/// </summary>
public class PlanetUpdatePacket:Packet{public int planetId;public GalacticPlanetsStatus planetStatus;public Faction ownedBy;public long startTime;public long endTime;public int factionAPoints;public int factionBPoints;public PlanetUpdatePacket():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){planetId=protocol.ReadInt(buffer);planetStatus=(GalacticPlanetsStatus)protocol.ReadEnum(buffer,typeof(GalacticPlanetsStatus));ownedBy=(Faction)protocol.ReadEnum(buffer,typeof(Faction));startTime=protocol.ReadLong(buffer);endTime=protocol.ReadLong(buffer);factionAPoints=protocol.ReadInt(buffer);factionBPoints=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteInt(buffer,planetId);protocol.WriteByte(buffer,(byte)planetStatus);protocol.WriteByte(buffer,(byte)ownedBy);protocol.WriteLong(buffer,startTime);protocol.WriteLong(buffer,endTime);protocol.WriteInt(buffer,factionAPoints);protocol.WriteInt(buffer,factionBPoints);}}}
