/*
 * Per item type, maps each Rarity to its GachaDataForRarity bucket.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class GachaDataForItemPart
    {
        public GachaItemType ItemType;
        public Dictionary<Rarity, GachaDataForRarity> GachaDataForRarity = new Dictionary<Rarity, GachaDataForRarity>();
    }
}
