/*
 * Contract for a resource that grows at a per-millisecond rate up to an integer maximum.
 */
using System;
namespace Mech.Production
{
	public interface ResourceProducer
	{
		long getLastCalculationTime ();
		Double getProductionRatePerMs ();
		int getMaxValue ();
		Double getCurrentValue ();
		/// <summary>
		/// Stores a recalculated value together with the time it was calculated.
		/// </summary>
		void setValues (Double newValue, long lastCalcTime);
	}
}
