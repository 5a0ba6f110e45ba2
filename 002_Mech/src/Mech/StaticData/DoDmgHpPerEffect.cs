/*
 * Damage effect whose only parameter is the integer HpPer.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class DoDmgHpPerEffect : ADoDmgEffect
    {
        public int HpPer;
    }
}
