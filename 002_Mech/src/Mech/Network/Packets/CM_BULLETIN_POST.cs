using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class CM_BULLETIN_POST:Packet{public string text;public int planetId;public CM_BULLETIN_POST():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){text=protocol.ReadString(buffer);planetId=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteString(buffer,text);protocol.WriteInt(buffer,planetId);}}}
