using System;
using Mech.Battle;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{/// <summary>
/// Is send at the end of the battle with the result and Rewards
/// </summary>
public class SM_PVP_BATTLE_RESULT:Packet{public long battleOid;public BattleResult result;public RewardInfo[]rewards;public SM_PVP_BATTLE_RESULT():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){battleOid=protocol.ReadLong(buffer);result=(BattleResult)protocol.ReadEnum(buffer,typeof(BattleResult));rewards=new RewardInfo[buffer.getShort()];for(int i=0;i<rewards.Length;i++){rewards[i]=protocol.ReadPacket<RewardInfo>(buffer);}}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteLong(buffer,battleOid);protocol.WriteByte(buffer,(byte)result);protocol.WriteShort(buffer,rewards.Length);for(int i=0;i<rewards.Length;i++){protocol.WritePacket(buffer,rewards[i]);}}}}
