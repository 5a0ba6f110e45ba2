/*
 * Checks whether a tutorial step grants a free instant build, using List.Contains with an entry
 * built from the same key, step and building type.
 */
using System.Collections.Generic;
using Mech.GameData;

namespace Mech.StaticData
{
	public class TutorialFreeInstantBuildData
	{
		public List<FreeInstantBuildEntry> Entries = new List<FreeInstantBuildEntry>();

		public bool IsFreeInstantBuild(TutorialKey key, int step, BuildingType buildingType)
		{
			return Entries.Contains(new FreeInstantBuildEntry(key, step, buildingType));
		}
	}
}
