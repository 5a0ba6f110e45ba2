/*
 * Continuous effect holding a nested Effects group with its own targeting.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class PeriodicalEffect : ContinuousEffect
    {
        public Effects EffectsList = new Effects();
    }
}
