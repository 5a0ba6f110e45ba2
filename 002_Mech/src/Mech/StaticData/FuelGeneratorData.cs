/*
 * Fuel generator templates keyed by int, in an initially empty dictionary.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class FuelGeneratorData
	{
		public Dictionary<int, FuelGeneratorTemplate> FuelGeneratorList = new Dictionary<int, FuelGeneratorTemplate>();
	}
}
