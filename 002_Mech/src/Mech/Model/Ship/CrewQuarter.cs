/*
 * Crew quarter facility tied to a ship: its own id is -1 and its ship id comes from the passed
 * ship. Focus capacity and the next-level lookup both read Template, which while under
 * construction returns the earlier template when one is set, so both stay at the pre-upgrade
 * level.
 */
using Mech.StaticData;

namespace Mech.Model.Ship
{
    /**
     * Crew Quarter Model Class
     * */
    public class CrewQuarter : ShipFacility<CrewQuarterTemplate>
    {

        public CrewQuarter(Ship ship, long buildEndTime)
          : base(-1, ship.UniqueId, buildEndTime, BuildingType.CREW_QUATER)
        {
        }
        /*
         * Return the CrewQuarter capacity slot.
         * */
        public int GetMaxFocus()
        {
            return Template.MaxFocus;
        }

        public override CrewQuarterTemplate NextLevelTemplate
        {
            get
            {
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                // The list is indexed by level: level 2 reads index 3, which needs a Count of at
                // least 4, otherwise null means there is no further level.
                if (GameData.GameContainer.StaticData.CrewQuarterData.CrewQuarterList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.CrewQuarterData.CrewQuarterList[nextLvl];
                }

                return null;
            }
        }
    }
}
