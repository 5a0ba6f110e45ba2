/*
 * Builds a rarity's card icon resource path by appending its name to a shared prefix, so RARE
 * gives Cards/Parts_Template/Card_Parts_Rarity_Rare.
 */
namespace Mech.StaticData {
	
	public static class RarityHelper {
		private const string ICON_LOC = "Cards/Parts_Template/Card_Parts_Rarity_";
		
		public static string GetIconName(this Rarity rarity) {
			switch(rarity) {
				case Rarity.COMMON:
					return ICON_LOC + "Common";
				case Rarity.UNCOMMON:
					return ICON_LOC + "Uncommon";
				case Rarity.RARE:
					return ICON_LOC + "Rare";
				case Rarity.ULTRA_RARE:
					return ICON_LOC + "UltraRare";
				case Rarity.LEGENDARY:
					return ICON_LOC + "Legendary";
			}
			// An unlisted rarity gets an empty path rather than an exception.
			return string.Empty;
		}
	}
}
