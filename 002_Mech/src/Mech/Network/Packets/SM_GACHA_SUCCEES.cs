using System;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class SM_GACHA_SUCCEES:Packet{public long[]itemIds;public SM_GACHA_SUCCEES():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){itemIds=new long[buffer.getShort()];for(int i=0;i<itemIds.Length;i++){itemIds[i]=protocol.ReadLong(buffer);}}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteShort(buffer,itemIds.Length);for(int i=0;i<itemIds.Length;i++){protocol.WriteLong(buffer,itemIds[i]);}}}}
