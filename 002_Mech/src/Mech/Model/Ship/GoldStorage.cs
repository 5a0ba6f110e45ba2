using Mech.StaticData;

namespace Mech.Model.Ship
{
    /**
     * Gold Storage building.
     * Store gold to be used later.
     * Gold can only be withdrawed by selling building, spending gold or attacking.
     * */
    public class GoldStorage : ShipFacility<GoldStorageTemplate>
    {
        /// <summary>
        /// Set directly by callers; the ship's storage totals simply add these values with no cap
        /// checks.
        /// </summary>
        public int GoldStored;

        public GoldStorage(long uniqueId, long shipUniqueId, int goldStored, long buildEndTime)
          : base(uniqueId, shipUniqueId, buildEndTime, BuildingType.GOLD_STORAGE)
        {
            this.GoldStored = goldStored;
        }

        public override GoldStorageTemplate NextLevelTemplate
        {
            get
            {
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                // Index nextLvl must exist in the level-indexed list; otherwise null means fully
                // upgraded.
                if (GameData.GameContainer.StaticData.GoldStorageData.GoldStorageList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.GoldStorageData.GoldStorageList[nextLvl];
                }

                return null;
            }
        }
    }
}
