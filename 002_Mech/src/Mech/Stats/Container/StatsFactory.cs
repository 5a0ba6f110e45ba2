/*
 * Builds MechStats objects. The PlayerMech overload also applies modifiers from every technology
 * on the player's selected ship. The packet overload returns an OpponentMechStats.
 */
using Mech.Model.MechParts;
using Mech.Model.Player;
using Mech.Network.Packets;
using Mech.StaticData;

namespace Mech.Stats.Container
{
    public class StatsFactory
    {
        /// <summary>
        /// Chosen only when the argument's static type is PlayerMech. A PlayerMech passed as a Mech
        /// goes to the next overload and gets no technology modifiers.
        /// </summary>
        public MechStats CreateMechStats(PlayerMech mech)
        {
            var result = new MechStats(mech);
            AttachShipTechnologyStats(result);
            return result;
        }

        public MechStats CreateMechStats(Model.MechParts.Mech mech)
        {
            return new MechStats(mech);
        }

        public MechStats CreateMechStats(Model.MechParts.Mech mech, OpponentMechInfoPacket mechInfo)
        {
            return new OpponentMechStats(mech, mechInfo);
        }

        private void AttachShipTechnologyStats(MechStats mechStats)
        {
            // Without a selected ship the stats are returned plain.
            if (GameData.GameContainer.Player.SelectedShip == null)
            {
                return;
            }
            foreach (TechnologyTemplate technology in GameData.GameContainer.Player.SelectedShip.ShipTechnologies.Technologies.Values)
            {
                // Each technology is its own owner, so EndStatModifiers with that technology
                // removes exactly its modifiers.
                mechStats.ApplyStatModifiers(technology, technology.ShipModifiers);
            }
        }
    }
}
