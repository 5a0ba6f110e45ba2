/*
 * Kinds of reward: currencies, tokens, fuel, and refills of focus, HP or fuel.
 */
namespace Mech.StaticData
{
	public enum RewardType
	{
		CREDITS,
		FACTION_POINTS,
		LARGE_TOKENS,
		RARE_TOKENS,
		ULTRA_RARE_TOKENS,
		SMALL_TOKENS,
		FUEL,
		FOCUS_REFILL,
		HP_REFILL,
		FUEL_REFILL,
		DIAMONDS
	}
}
