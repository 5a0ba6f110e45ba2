using System;
using Mech.StaticData;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class RewardInfo:Packet{public RewardType rewardType;public int rewardAmount;public long targetShipOid;public RewardInfo():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){rewardType=(RewardType)protocol.ReadEnum(buffer,typeof(RewardType));rewardAmount=protocol.ReadInt(buffer);targetShipOid=protocol.ReadLong(buffer);}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteByte(buffer,(byte)rewardType);protocol.WriteInt(buffer,rewardAmount);protocol.WriteLong(buffer,targetShipOid);}}}
