/*
 * Third level: per tutorial step, data keyed by GachaItemType, which then splits by rarity.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class GachaDataForTutorialStep
    {
        public int TutorialStep;
        public Dictionary<GachaItemType, GachaDataForItemPart> GachaDataForItemPart = new Dictionary<GachaItemType, GachaDataForItemPart>();
    }
}
