using System;
using Mech.StaticData;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class CM_REQUEST_GACHA:Packet{public GachaType gachaType;public int tokensCount;public CM_REQUEST_GACHA():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){gachaType=(GachaType)protocol.ReadEnum(buffer,typeof(GachaType));tokensCount=protocol.ReadInt(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)gachaType);protocol.WriteInt(buffer,tokensCount);}}}
