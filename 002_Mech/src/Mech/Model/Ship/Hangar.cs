/*
 * Hangar facility that supplies the power capacity the ship subtracts mech power from. Its own id
 * is -1 and its ship id comes from the passed ship. The next level is the hangar list entry at
 * index level plus one, or null beyond the list.
 */
using Mech.GameData;
using Mech.StaticData;

namespace Mech.Model.Ship
{
    /**
     * Hangar Model Class.
     * */
    public class Hangar : ShipFacility<HangarTemplate>
    {

        public Hangar(Ship ship, long buildEndTime)
          : base(-1, ship.UniqueId, buildEndTime, BuildingType.HANGAR)
        {
        }

        /*
         * Return the Hangar's Power Capacity.
         * */
        public int GetMaxPower()
        {
            // During an upgrade Template may return the earlier template, so capacity stays at the
            // old level until construction ends.
            return Template.MaxPower;
        }

        public override HangarTemplate NextLevelTemplate
        {
            get
            {
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                if (GameData.GameContainer.StaticData.HangarData.HangarList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.HangarData.HangarList[nextLvl];
                }

                return null;
            }
        }
    }
}
