/*
 * Second level of the gacha tables: per tutorial key, data keyed by tutorial step number.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class GachaDataForTutorialKey
    {
        public TutorialKey TutorialKey;
        public Dictionary<int, GachaDataForTutorialStep> GachaDataForTutorialStep = new Dictionary<int, GachaDataForTutorialStep>();
    }
}
