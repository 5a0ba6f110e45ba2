/*
 * Base data for every mech part; localization keys come from ItemId and asset names from Name,
 * while part type, icon and card path are virtual.
 */
using Mech.Model.MechParts;

namespace Mech.StaticData
{
	public class MechPartTemplate
	{
		public int ItemId;


		public string Name;


		public Rarity Rarity;


		public int MaxLevel;


		public int PowerReq;


		public RangeType RangeType;

		public string LocalizedName
		{
			get
			{
				return "ITEM_NAME_" + this.ItemId;
			}
		}

		public string Description
		{
			get
			{
				return "ITEM_DESC_" + this.ItemId;
			}
		}

		public virtual MechPartType MechPartType
		{
			get
			{
				return MechPartType.MISC;
			}
		}

		public virtual string Icon
		{
			get
			{
				return this.Name;
			}
		}

		public virtual string LargeCard
		{
			get
			{
				// Built on Icon, so overriding Icon alone also changes this path.
				return "Cards/Parts_Large/" + this.Icon;
			}
		}

		public virtual bool IsPilot()
		{
			return false;
		}
	}
}
