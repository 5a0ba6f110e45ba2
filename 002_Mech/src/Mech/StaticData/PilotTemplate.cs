/*
 * Pilot part data: gender and crit chance, IsPilot true, and asset paths from Name, so Ace gives
 * Pilot_Small_Ace and Cards/Pilots_Large/Pilot_Large_Ace.
 */
using Mech.Model.MechParts;

namespace Mech.StaticData
{
	public class PilotTemplate : MechPartTemplate
	{
		public Gender Gender;

		public int CritChanceProc;

		public override MechPartType MechPartType
		{
			get
			{
				return MechPartType.PILOT;
			}
		}

		public override string Icon
		{
			get
			{
				return "Pilot_Small_" + this.Name;
			}
		}

		public override string LargeCard
		{
			get
			{
				return "Cards/Pilots_Large/Pilot_Large_" + this.Name;
			}
		}

		public override bool IsPilot()
		{
			return true;
		}
	}
}
