/*
 * Warehouse facility with -1 as its own id and the passed ship's id. It adds only the next-level
 * lookup: the warehouse list entry at index level plus one, or null when the list has no such
 * entry.
 */
using Mech.StaticData;

namespace Mech.Model.Ship
{
    /**
     * Warehouse Model Class.
     * */
    public class Warehouse : ShipFacility<WarehouseTemplate>
    {

        public Warehouse(Ship ship, long buildEndTime) : base(-1, ship.UniqueId, buildEndTime, BuildingType.WAREHOUSE)
        {
        }

        public override WarehouseTemplate NextLevelTemplate
        {
            get
            {
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                if (GameData.GameContainer.StaticData.WarehouseData.WarehouseList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.WarehouseData.WarehouseList[nextLvl];
                }

                return null;
            }
        }
    }
}
