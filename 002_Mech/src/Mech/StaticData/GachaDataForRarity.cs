/*
 * One rarity bucket with its own Wage and a list of items.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class GachaDataForRarity
    {
        public Rarity Rarity;
        public int Wage;
        public List<GachaItem> Items = new List<GachaItem>();
    }
}
