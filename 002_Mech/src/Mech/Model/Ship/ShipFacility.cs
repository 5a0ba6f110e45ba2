/*
 * Base for ship facilities whose templates carry a ship level requirement; it narrows upgrade
 * availability on top of the plain building rules.
 */
using Mech.GameData;
using Mech.StaticData;

namespace Mech.Model.Ship
{
    /**
     * ship facilities are buildings that are built on the ship such as CrewQuarters,ResearchCenter.
     * */
    public abstract class ShipFacility<T> : BuildingImpl<T> where T : ShipFacilityTemplate
    {
        protected ShipFacility(long uniqueId, long shipUniqueId, long buildEndTime, BuildingType buildingType)
            : base(uniqueId, shipUniqueId, buildEndTime, buildingType)
        {
        }

        public override bool UpgradeAvailable
        {
            get
            {
                if (IsUnderConstruction)
                {
                    return false;
                }

                T nextTemplate = NextLevelTemplate;

                if (nextTemplate == null)
                {
                    return false;
                }

                // Compares against the player's currently selected ship, not the ship named by
                // ShipUniqueId: a ShipLvlReq of 3 with a level 2 ship gives false.
                return GameContainer.Player.SelectedShip.Template.Lvl >= nextTemplate.ShipLvlReq;
            }
        }
    }
}
