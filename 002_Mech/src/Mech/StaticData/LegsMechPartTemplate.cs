/*
 * Legs part data: leg type, speed, evade and hp, with MechPartType fixed to LEGS.
 */
using Mech.Model.MechParts;

namespace Mech.StaticData
{
	public class LegsMechPartTemplate : MechPartTemplate
	{
		public LegType LegType;

		public int Speed;

		public int Evade;

		public int Hp;

		public override MechPartType MechPartType
		{
			get
			{
				return MechPartType.LEGS;
			}
		}
	}
}
