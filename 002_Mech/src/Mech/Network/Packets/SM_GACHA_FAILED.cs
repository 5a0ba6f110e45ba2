using System;
using Mech.Gacha;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class SM_GACHA_FAILED:Packet{public GachaFailReason reason;public SM_GACHA_FAILED():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){reason=(GachaFailReason)protocol.ReadEnum(buffer,typeof(GachaFailReason));}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)reason);}}}
