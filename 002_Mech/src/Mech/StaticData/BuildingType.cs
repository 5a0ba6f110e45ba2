/*
 * Building kinds; SHIP is the last member, with value 7.
 */
namespace Mech.StaticData
{
	public enum BuildingType
	{
		GOLD_COLLECTOR,
		GOLD_STORAGE,
		RESEARCH_CENTER,
		FUEL_GENERATOR,
		CREW_QUATER,
		WAREHOUSE,
		HANGAR,
		SHIP
	}
}
