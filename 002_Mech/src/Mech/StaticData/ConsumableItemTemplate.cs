/*
 * Consumable item data linking to a skill id, with localization keys built from ItemId.
 */
namespace Mech.StaticData
{
	public class ConsumableItemTemplate : ItemTemplate
	{
		public int SkillId;

		public virtual string LocalizedName
		{
			get
			{
				return "CONSUMABLE_NAME_" + ItemId;
			}
		}

		public virtual string Description
		{
			get
			{
				return "CONSUMABLE_DESC_" + ItemId;
			}
		}

		public virtual string Icon
		{
			get
			{
				// Name Potion gives Consumables_Potion_icon.
				return string.Format("Consumables_{0}_icon", Name);
			}
		}
	}
}
