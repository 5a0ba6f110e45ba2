/*
 * Duration effect type that adds no members of its own to DurationEffect.
 */
namespace Mech.StaticData
{
	public class StatChangeEffect : DurationEffect
	{
		public StatChangeEffect()
		{
		}
	}
}
