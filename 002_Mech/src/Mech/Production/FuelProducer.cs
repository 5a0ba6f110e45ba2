/*
 * Fuel counter for one ship, advanced by ResourceProductionService: it keeps the value and time of
 * the last calculation and supplies the ship's regen rate and fuel cap.
 */
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;

namespace Mech.Production
{
    public class FuelProducer : ResourceProducer
    {
        private Ship ship;

        public ProducedResourceData data = new ProducedResourceData();

        public FuelProducer(Ship ship)
        {
            this.ship = ship;
        }

        public long getLastCalculationTime()
        {
            return data.lastCalculationTime;
        }

        /// <summary>
        /// Read on every update; for example, 30 per minute with modifier 1.0 gives 0.0005 per ms,
        /// so one minute adds 30.
        /// </summary>
        public double getProductionRatePerMs()
        {
            //Fuel regen rate per ms is: Fuel Regen per minute / 60000 ms per minute * fuel regen modifier (could be 1.0)
            return (ship.FuelGenerator.Template.FuelRegenPerMin / 60000.0 * ship.FuelRegenModifier);
        }

        public int getMaxValue()
        {
            return ship.MaxFuel;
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
