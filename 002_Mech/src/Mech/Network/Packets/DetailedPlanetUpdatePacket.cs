using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// detailed info about planet state change
/// </summary>
public class DetailedPlanetUpdatePacket:PlanetUpdatePacket{public Faction contributorFaction;public string contributorName;public int contributedFp;public int rank;public DetailedPlanetUpdatePacket():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){contributorFaction=(Faction)protocol.ReadEnum(buffer,typeof(Faction));contributorName=protocol.ReadString(buffer);contributedFp=protocol.ReadInt(buffer);rank=protocol.ReadInt(buffer);base.ReadPacketData(protocol,buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)contributorFaction);protocol.WriteString(buffer,contributorName);protocol.WriteInt(buffer,contributedFp);protocol.WriteInt(buffer,rank);base.WritePacketData(protocol,buffer);}}}
