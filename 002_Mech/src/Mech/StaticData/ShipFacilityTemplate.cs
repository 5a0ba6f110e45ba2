/*
 * Building data for ship facilities, adding a required ship level.
 */
namespace Mech.StaticData
{
	public class ShipFacilityTemplate : BuildingTemplate
	{
		public int ShipLvlReq;
	}
}
