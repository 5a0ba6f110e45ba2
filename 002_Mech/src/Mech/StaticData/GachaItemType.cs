/*
 * Item categories a gacha can yield: pilots and the three mech part slots.
 */
namespace Mech.StaticData
{
    public enum GachaItemType
    {
        PILOTS,
        TORSO,
        ARMS,
        LEGS
    }
}
