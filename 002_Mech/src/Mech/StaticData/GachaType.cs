/*
 * Gacha kinds: ultra, rare and premium draws, plus large and small token draws.
 */
namespace Mech.StaticData
{
    public enum GachaType
    {
        ULTRA_GACHA,
        RARE_GACHA,
        PREMIUM_GACHA,
        LARGE_TOKEN_GACHA,
        SMALL_TOKEN_GACHA
    }
}
