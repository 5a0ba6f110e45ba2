using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// Is send at the start of a battle.
/// </summary>
public class SM_PVP_BATTLE_START:Packet{/// <summary>
/// the oid of the battle
/// </summary>
public long battleOid;/// <summary>
/// the mech idx of the next enemy mech
/// </summary>
public int opponentNextMech;public SM_PVP_BATTLE_START():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){battleOid=protocol.ReadLong(buffer);opponentNextMech=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteLong(buffer,battleOid);protocol.WriteInt(buffer,opponentNextMech);}}}
