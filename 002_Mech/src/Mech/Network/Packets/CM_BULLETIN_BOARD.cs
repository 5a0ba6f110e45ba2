/*
 * Defines a bulletin board request message that carries no data fields.
 */
using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{// GC request to see the bulletin board
/// <summary>
/// Both overrides are empty, so this packet reads and writes no body bytes of its own.
/// </summary>
public class CM_BULLETIN_BOARD:Packet{public CM_BULLETIN_BOARD():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){;}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){;}}}
