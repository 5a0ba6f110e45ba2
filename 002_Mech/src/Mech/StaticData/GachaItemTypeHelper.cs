/*
 * Maps gacha item types to localized label keys; torso, legs, arms and pilots have one, and any
 * other type falls back to LocalizedString.EMPTY.
 */
using Mech.UI.Localization;

namespace Mech.StaticData {
	public static class GachaItemTypeHelper {
		
		public static LocalizedString ToLocalizedString(this GachaItemType type) {
			switch(type) {
				case GachaItemType.TORSO: return LocalizedString.TORSO;
				case GachaItemType.LEGS: return LocalizedString.LEGS;
				case GachaItemType.ARMS: return LocalizedString.ARM;
				case GachaItemType.PILOTS: return LocalizedString.PILOT;
			}
			return LocalizedString.EMPTY;
		}	
	}	
}
