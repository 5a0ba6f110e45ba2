/*
 * Research center facility with -1 as its own id and the passed ship's id. It adds only a
 * next-level lookup: the research center list entry at index level plus one, or null at the end.
 * Ship reads its BuildingStatus to adjust technology points.
 */
using Mech.StaticData;

namespace Mech.Model.Ship
{
    /**
     * ResearchCenter Model Class
     * */
    public class ResearchCenter : ShipFacility<ResearchCenterTemplate>
    {

        public ResearchCenter(Ship ship, long buildEndTime)
          : base(-1, ship.UniqueId, buildEndTime, BuildingType.RESEARCH_CENTER)
        {
        }

        public override ResearchCenterTemplate NextLevelTemplate
        {
            get
            {
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                if (GameData.GameContainer.StaticData.ResearchCentersData.ResearchCenterList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.ResearchCentersData.ResearchCenterList[nextLvl];
                }

                return null;
            }
        }
    }
}
