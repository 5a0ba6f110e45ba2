using System;
using Mech.Model.Galaxy;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// an event represinting the finish of the galaxy war
/// </summary>
public class SM_GALAXY_WAR_FINISHED:Packet{/// <summary>
/// galactic war's result
/// </summary>
public Faction victoriousSide;public int ranking;public SM_GALAXY_WAR_FINISHED():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){victoriousSide=(Faction)protocol.ReadEnum(buffer,typeof(Faction));ranking=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)victoriousSide);protocol.WriteInt(buffer,ranking);}}}
