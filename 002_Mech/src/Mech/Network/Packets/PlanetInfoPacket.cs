using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// Galactic planet's info
/// </summary>
public class PlanetInfoPacket:Packet{/// <summary>
/// planet id
/// </summary>
public int planetId;public int templateId;public bool hq;public GalacticPlanetsStatus planetStatus;public Faction ownedBy;public long startTime;public long endTime;public int factionAPoints;public int factionBPoints;public int[]connectedPlanetIds;public float planetXPos;public float planetYPos;public PlanetInfoPacket():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){planetId=protocol.ReadInt(buffer);templateId=protocol.ReadInt(buffer);hq=protocol.ReadBool(buffer);planetStatus=(GalacticPlanetsStatus)protocol.ReadEnum(buffer,typeof(GalacticPlanetsStatus));ownedBy=(Faction)protocol.ReadEnum(buffer,typeof(Faction));startTime=protocol.ReadLong(buffer);endTime=protocol.ReadLong(buffer);factionAPoints=protocol.ReadInt(buffer);factionBPoints=protocol.ReadInt(buffer);connectedPlanetIds=new int[buffer.getShort()];for(int i=0;i<connectedPlanetIds.Length;i++){connectedPlanetIds[i]=protocol.ReadInt(buffer);}planetXPos=protocol.ReadFloat(buffer);planetYPos=protocol.ReadFloat(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteInt(buffer,planetId);protocol.WriteInt(buffer,templateId);protocol.WriteBool(buffer,hq);protocol.WriteByte(buffer,(byte)planetStatus);protocol.WriteByte(buffer,(byte)ownedBy);protocol.WriteLong(buffer,startTime);protocol.WriteLong(buffer,endTime);protocol.WriteInt(buffer,factionAPoints);protocol.WriteInt(buffer,factionBPoints);protocol.WriteShort(buffer,connectedPlanetIds.Length);for(int i=0;i<connectedPlanetIds.Length;i++){protocol.WriteInt(buffer,connectedPlanetIds[i]);}protocol.WriteFloat(buffer,planetXPos);protocol.WriteFloat(buffer,planetYPos);}}}
