/*
 * Holds stored parts keyed by unique id, plus the base capacity that Player adds warehouse bonuses
 * to.
 */
using Mech.Util;
using System;
using System.Collections.Generic;

namespace Mech.Model.MechParts
{
    public class MechPartsStorage
    {
        public int BaseCapacity;
        public Dictionary<long, MechPart> Items = new Dictionary<long, MechPart>();

        public MechPartsStorage()
        {
        }

        public MechPart GetLowestPowerPart(Func<MechPart, bool> filter = null)
        {
            MechPart res = null;
            foreach (var item in Items.Values)
            {
                // The strict comparison keeps the first part met among equal PowerReq. The result
                // is null when storage is empty or nothing passes the filter.
                if ((filter == null || filter(item)) && (res == null || res.PowerReq > item.PowerReq))
                {
                    res = item;
                }
            }
            return res;
        }
    }
}
