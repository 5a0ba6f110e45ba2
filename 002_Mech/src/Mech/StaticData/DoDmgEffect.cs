/*
 * Damage effect parameterized by a single SkillDmgType value.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class DoDmgEffect : ADoDmgEffect
    {
        public SkillDmgType Type;
    }
}
