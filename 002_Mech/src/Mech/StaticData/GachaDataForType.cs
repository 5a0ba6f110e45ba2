/*
 * Per GachaType, nested data keyed by TutorialKey, then by step, item type and rarity.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class GachaDataForType
    {
        public GachaType GachaType;
        public Dictionary<TutorialKey, GachaDataForTutorialKey> GachaDataForTutorial = new Dictionary<TutorialKey, GachaDataForTutorialKey>();
    }
}
