/*
 * Base skill record holding an id and level; Name and Description default to empty strings.
 */
using System;

namespace Mech.StaticData
{
	public class SkillTemplate
	{
		public int SkillId;
		public int Lvl;

		public virtual string Name {
			get {
				return String.Empty;
			}
		}

		public virtual string Description {
			get {
				return String.Empty;
			}
		}
	}
}
