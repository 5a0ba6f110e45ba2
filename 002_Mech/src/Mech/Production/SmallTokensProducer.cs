/*
 * Small-token counter for one ship, with a per-day rate from the ship template and no practical
 * cap, advanced by ResourceProductionService.
 */
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;

namespace Mech.Production
{
    public class SmallTokensProducer : ResourceProducer
    {
        private Ship ship;

        public ProducedResourceData data = new ProducedResourceData();

        public SmallTokensProducer(Ship ship)
        {
            this.ship = ship;
        }

        public long getLastCalculationTime()
        {
            return data.lastCalculationTime;
        }

        public double getProductionRatePerMs()
        {
            // 86,400,000 ms make a day, so 24 tokens per day accrue one token per hour.
            return ship.Template.SmallTokensPerDay / 86400000.0;
        }

        public int getMaxValue()
        {
            // int.MaxValue means the Math.Min cap in CalculateCurrentValue effectively never
            // applies.
            return int.MaxValue;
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
