/*
 * Heal effect whose single parameter is the integer HpPer.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class HealHpPerEffect : AHealEffect
    {
        public int HpPer;
    }
}
