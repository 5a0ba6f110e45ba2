/*
 * Groups a list of Effect objects under one SkillTargeting value.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class Effects
    {
        public SkillTargeting Targeting;
        public List<Effect> EffectsList = new List<Effect>();
    }
}
