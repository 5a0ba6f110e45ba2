/*
 * Gold-producing facility that, unlike the facilities built from a Ship, takes explicit unique and
 * ship ids. Its gold amount comes from a GoldProducer given the collector itself. The next level
 * is the gold collector list entry at index level plus one, or null.
 */
using Mech.StaticData;
using Mech.Production;

namespace Mech.Model.Ship
{
    /**
     * Gold Collector Building. Building that produce Gold.
     * */
    public class GoldCollector : ShipFacility<GoldCollectorTemplate>
    {
        public readonly GoldProducer goldProducer;

        public GoldCollector(long uniqueId, long shipUniqueId, long buildEndTime)
          : base(uniqueId, shipUniqueId, buildEndTime, BuildingType.GOLD_COLLECTOR)
        {
            // Created after the base constructor has stored the ids and end time, so the producer
            // receives a collector with those already set.
            goldProducer = new GoldProducer(this);
        }

        //current gold on this building.
        public int Gold
        {
            // Truncated to int: a producer value of 7.8 reads as 7.
            get { return (int)goldProducer.getCurrentValue(); }
        }

        public override GoldCollectorTemplate NextLevelTemplate
        {
            get
            {
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                if (GameData.GameContainer.StaticData.GoldCollectorsData.GoldCollectorList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.GoldCollectorsData.GoldCollectorList[nextLvl];
                }

                return null;
            }
        }
    }
}
