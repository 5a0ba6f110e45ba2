/*
 * Holds a list of stat modifiers, which starts out as an empty list.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class StatModifiers
	{
		public List<BaseStatModifier> Modifiers = new List<BaseStatModifier>();
	}
}
