using System;
using Mech.Model.Galaxy.Bulletin;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class SM_BULETIN_POST_RESPONSE:Packet{public BulletinResponse response;public SM_BULETIN_POST_RESPONSE():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){response=(BulletinResponse)protocol.ReadEnum(buffer,typeof(BulletinResponse));}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)response);}}}
