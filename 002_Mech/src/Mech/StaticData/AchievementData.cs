/*
 * Holds achievement definitions in a dictionary keyed by int, initially empty.
 */
using Mech.StaticData;
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class AchievementData
    {
        public Dictionary<int, AchievementTemplate> Achievements = new Dictionary<int, AchievementTemplate>();
    }
}
