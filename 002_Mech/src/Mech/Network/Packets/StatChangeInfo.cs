using System;
using Mech.StaticData;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class StatChangeInfo:Packet{public StatType statType;public float newValue;public StatChangeInfo():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){statType=(StatType)protocol.ReadEnum(buffer,typeof(StatType));newValue=protocol.ReadFloat(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)statType);protocol.WriteFloat(buffer,newValue);}}}
