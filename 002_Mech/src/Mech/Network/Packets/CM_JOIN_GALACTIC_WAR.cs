using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// message to player's Galaxy Command to make it join galactic war by request
/// </summary>
public class CM_JOIN_GALACTIC_WAR:Packet{public CM_JOIN_GALACTIC_WAR():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){;}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){;}}}
