/*
 * Rarity levels from COMMON (0) to LEGENDARY (4), so comparing their numbers compares rarity.
 */
namespace Mech.StaticData
{
    public enum Rarity
    {
        COMMON,
        UNCOMMON,
        RARE,
        ULTRA_RARE,
        LEGENDARY
    }
}
