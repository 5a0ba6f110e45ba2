/*
 * Range classes; NONE is the 0 default, and melee and short share one member.
 */
namespace Mech.StaticData
{
	public enum RangeType
	{
		NONE,
		MELEE_SHORT,
		MEDIUM,
		LONG
	}
}
