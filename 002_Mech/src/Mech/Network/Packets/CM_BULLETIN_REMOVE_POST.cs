using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class CM_BULLETIN_REMOVE_POST:Packet{public int messageId;public CM_BULLETIN_REMOVE_POST():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){messageId=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteInt(buffer,messageId);}}}
