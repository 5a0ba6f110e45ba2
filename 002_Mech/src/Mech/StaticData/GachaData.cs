/*
 * Top of the gacha tables: one GachaDataForType per GachaType.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class GachaData
    {
        public Dictionary<GachaType, GachaDataForType> GachaDataForType = new Dictionary<GachaType, GachaDataForType>();
    }
}
