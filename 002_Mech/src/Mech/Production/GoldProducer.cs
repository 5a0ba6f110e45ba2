/*
 * Gold counter for one collector, advanced by ResourceProductionService; the cap comes from the
 * collector template and the rate is scaled by the owning ship's gold modifier.
 */
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;

namespace Mech.Production
{
    public class GoldProducer : ResourceProducer
    {
        private GoldCollector goldCollector;

        public ProducedResourceData data = new ProducedResourceData();

        public GoldProducer(GoldCollector collector)
        {
            this.goldCollector = collector;
        }

        public long getLastCalculationTime()
        {
            return data.lastCalculationTime;
        }

        /// <summary>
        /// The owning ship is looked up by ShipUniqueId on each call; for example, 720 per hour
        /// with modifier 1.0 gives 0.0002 per ms, or 12 per minute.
        /// </summary>
        public double getProductionRatePerMs()
        {
            //Gold rate is: Gold per Hour / number of ms per hour
            return goldCollector.Template.ProductionRatePerHr / 3600000.0 * GameContainer.Player.GetShip(goldCollector.ShipUniqueId).GoldProductionModifier;
        }

        public int getMaxValue()
        {
            return goldCollector.Template.Capacity;
        }

        public double getCurrentValue()
        {
            return data.currentValue;
        }

        public void setValues(double newValue, long lastCalcTime)
        {
            this.data.currentValue = newValue;
            this.data.lastCalculationTime = lastCalcTime;
        }
    }
}
