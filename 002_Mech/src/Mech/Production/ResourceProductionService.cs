/*
 * Advances any ResourceProducer from its last calculation time to now with linear growth capped at
 * its maximum, and writes the new value and timestamp back into the producer.
 */
using System;

namespace Mech.Production
{
    public class ResourceProductionService
    {
        public bool UpdateCurrentValue(ResourceProducer producer, long currentTime)
        {
            long lastCalcTime = producer.getLastCalculationTime();

            // A stored time later than now leaves the producer untouched and reports no change.
            if (lastCalcTime > currentTime)
                return false;

            double currentValue = producer.getCurrentValue();
            double newVal = CalculateCurrentValue(currentValue, producer.getProductionRatePerMs(), producer.getMaxValue(), lastCalcTime, currentTime);
            producer.setValues(newVal, currentTime);

            // True only when the whole-number part changed: 4.7 at rate 0.001 over 500 ms becomes
            // 5.2, so this returns true.
            return ((int)newVal != (int)currentValue);
        }

        private double CalculateCurrentValue(double curVal, double prodRate, int maxValue, long lastCalcTime, long curTime)
        {
            long deltaTime = curTime - lastCalcTime;
            curVal += deltaTime * prodRate;

            return Math.Min(curVal, maxValue);
        }
    }
}
