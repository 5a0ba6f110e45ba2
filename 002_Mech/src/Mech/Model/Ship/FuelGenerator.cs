/*
 * Fuel generator facility whose fuel amount comes from a FuelProducer built around the owning ship
 * and given the passed produced-resource data. Capacity comes from the template, and the next
 * level is the fuel generator list entry at index level plus one, or null past the end of the
 * list.
 */
using Mech.StaticData;
using Mech.Production;
using Mech.Network.Packets;

namespace Mech.Model.Ship
{
    /**
     * Fuel Generator Class.
     * */
    public class FuelGenerator : ShipFacility<FuelGeneratorTemplate>
    {
        public readonly FuelProducer FuelProducer;
        
        public FuelGenerator(Ship ship, long buildEndTime, ProducedResourceData fuelData)
          : base(-1, ship.UniqueId, buildEndTime, BuildingType.FUEL_GENERATOR)
        {
            this.FuelProducer = new FuelProducer(ship);
            // The data is assigned right after the producer is created, before the constructor
            // returns.
            this.FuelProducer.data = fuelData;
        }


        public int Fuel
        {
            // The producer's value is truncated, so 12.9 reads as 12.
            get { return (int)this.FuelProducer.getCurrentValue(); }
        }

        /*
         * Return the FuelGenerator fuel capacity.
         * */
        public int GetMaxFuel()
        {
            return Template.MaxFuel;
        }

        public override FuelGeneratorTemplate NextLevelTemplate
        {
            get
            {
                int currentLvl = this.CurrentTemplate.Lvl;
                int nextLvl = currentLvl + 1;
                if (GameData.GameContainer.StaticData.FuelGeneratorData.FuelGeneratorList.Count > nextLvl)
                {
                    return GameData.GameContainer.StaticData.FuelGeneratorData.FuelGeneratorList[nextLvl];
                }

                return null;
            }
        }
    }
}
