/*
 * Sends an enhancement request for a mech part, with the parts to sacrifice, for the selected
 * ship.
 */
using System.Collections.Generic;
using Mech.Model.MechParts;
using Mech.Network.Packets;
using Toolbox.DependencyInjection;
using Toolbox.Network;

namespace Mech.GameData
{
    public class ItemService
    {
        [Inject]
        private Connection connection;

        internal void EnhanceItem(MechPart item, List<MechPart> itemsToSacrifice)
        {
            long itemOidToBeEnhanced = item.UniqueId;
            // Unique ids are copied in list order; an empty list sends an empty array.
            long[] sacrificeItems = new long[itemsToSacrifice.Count];
            int writeIndex = 0;
            foreach (MechPart itemToSacrifice in itemsToSacrifice)
            {
                sacrificeItems[writeIndex++] = itemToSacrifice.UniqueId;
            }
           
            connection.SendPacket(new CM_ENHANCE_MECH_PART
            {
                shipOid = GameContainer.Player.SelectedShip.UniqueId,
                itemToBeEnhanced = itemOidToBeEnhanced,
                itemsToBeSacrificed = sacrificeItems
            });
        }
    }
}
