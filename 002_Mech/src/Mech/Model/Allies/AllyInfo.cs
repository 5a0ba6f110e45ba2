/*
 * Copies one ally's data from a network packet. galaxyWarSide and galaxyId are not set by the
 * constructor; galaxyId starts at -1 and the side keeps its default value. The Facebook info is
 * built from the packet's Facebook user id.
 */
using Mech.Facebook;
using Mech.Model.Galaxy;
using Mech.Network.Packets;

namespace Mech.Model.Allies
{
    public class AllyInfo
    {
        public readonly long playerOid;
        public string playerName;
        public int ships;
        public int mechs;
        public long lastOnlineTime;
        public Faction galaxyWarSide;
        public long galaxyId = -1;
        public FacebookUserInfo FacebookUserInfo;

        public AllyInfo(AllyInfoPacketData packet)
        {
            this.playerOid = packet.playerOid;
            this.playerName = packet.playerName;
            this.ships = packet.ships;
            this.mechs = packet.mechs;
            this.lastOnlineTime = packet.lastOnlineTime;
            FacebookUserInfo = new FacebookUserInfo(packet.facebookUserId);
        }
    }
}
