/*
 * Damage kind a skill deals: normal or fire.
 */
namespace Mech.StaticData
{
    public enum SkillDmgType
    {
        NORMAL,
        FIRE
    }
}
