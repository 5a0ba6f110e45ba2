/*
 * Carries a player snapshot. It holds an id, two names, four token counts, diamonds, ranking
 * figures, a win streak, friend points, a referral count, login data and two external user ids.
 * After those comes a nested ProducedResourceData for ally fights. Both methods list the same
 * seventeen fields in one order, then the nested packet. There is no count or version marker, so
 * read and write must be changed together.
 */
using Toolbox.Network.Packets;
using Toolbox.Network;
using Toolbox.Network.Buffer;

namespace Mech.Network.Packets
{
    public class PlayerInfoPacket: Packet
    {
        public long playerOid;
        public string name;
        public string userName;
        public int smallTokens;
        public int largeTokens;
        public int rareTokens;
        public int ultraTokens;
        public int diamonds;
        public int rankingPoints;
        public int rank;
        public int winstreak;
        public int friendPoints;
        public int referalsCount;
        public long lastLoginTime;
        public long facebookUserId;
        public long kongregateUserId;
        public int consecutiveLogins;
        public ProducedResourceData allyFights;

        public PlayerInfoPacket()
        {
        }

        protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
        {
            playerOid = protocol.ReadLong(buffer);
            // name and userName are both strings sent one after the other, so swapping them on one
            // side would go unnoticed at read time.
            name = protocol.ReadString(buffer);
            userName = protocol.ReadString(buffer);
            // The next eleven values are ints, except that the first three longs begin at
            // lastLoginTime. Inserting a field anywhere in this run shifts every later value.
            smallTokens = protocol.ReadInt(buffer);
            largeTokens = protocol.ReadInt(buffer);
            rareTokens = protocol.ReadInt(buffer);
            ultraTokens = protocol.ReadInt(buffer);
            diamonds = protocol.ReadInt(buffer);
            rankingPoints = protocol.ReadInt(buffer);
            rank = protocol.ReadInt(buffer);
            winstreak = protocol.ReadInt(buffer);
            friendPoints = protocol.ReadInt(buffer);
            referalsCount = protocol.ReadInt(buffer);
            // Three longs in a row: lastLoginTime, facebookUserId and kongregateUserId. They are
            // told apart only by position.
            lastLoginTime = protocol.ReadLong(buffer);
            facebookUserId = protocol.ReadLong(buffer);
            kongregateUserId = protocol.ReadLong(buffer);
            consecutiveLogins = protocol.ReadInt(buffer);
            // The nested resource packet is last on both sides. Its double and long layout is
            // fixed by ProducedResourceData.
            allyFights = protocol.ReadPacket<ProducedResourceData>(buffer);
        }

        protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
        {
            protocol.WriteLong(buffer, playerOid);
            protocol.WriteString(buffer, name);
            protocol.WriteString(buffer, userName);
            protocol.WriteInt(buffer, smallTokens);
            protocol.WriteInt(buffer, largeTokens);
            protocol.WriteInt(buffer, rareTokens);
            protocol.WriteInt(buffer, ultraTokens);
            protocol.WriteInt(buffer, diamonds);
            protocol.WriteInt(buffer, rankingPoints);
            protocol.WriteInt(buffer, rank);
            protocol.WriteInt(buffer, winstreak);
            protocol.WriteInt(buffer, friendPoints);
            protocol.WriteInt(buffer, referalsCount);
            protocol.WriteLong(buffer, lastLoginTime);
            protocol.WriteLong(buffer, facebookUserId);
            protocol.WriteLong(buffer, kongregateUserId);
            protocol.WriteInt(buffer, consecutiveLogins);
            protocol.WritePacket(buffer, allyFights);
        }
    }
}
