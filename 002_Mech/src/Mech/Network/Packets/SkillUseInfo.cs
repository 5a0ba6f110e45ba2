using System;
using Mech.Model.Mechlab;
using Toolbox.Network.Buffer;
using Toolbox.Network.Packets;
namespace Mech.Network.Packets{public class SkillUseInfo:Packet{public int skillId;public bool sucess;public EffectResult[]effects;public SkillUseInfo():base(){}protected override void ReadPacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){skillId=protocol.ReadInt(buffer);sucess=protocol.ReadBool(buffer);effects=new EffectResult[buffer.getShort()];for(int i=0;i<effects.Length;i++){effects[i]=protocol.ReadPacket<EffectResult>(buffer);}}protected override void WritePacketData(Toolbox.Network.Protocol protocol,Toolbox.Network.Buffer.ByteBuffer buffer){protocol.WriteInt(buffer,skillId);protocol.WriteBool(buffer,sucess);protocol.WriteShort(buffer,effects.Length);for(int i=0;i<effects.Length;i++){protocol.WritePacket(buffer,effects[i]);}}}}
