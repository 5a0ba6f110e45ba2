/*
 * Pairs a Rarity with its integer feeder strength value.
 */
namespace Mech.StaticData
{
    public class FeederStrengthInfo
    {
        public Rarity Rarity;

        public int FeederStrength;
    }
}
