/*
 * Gives the localized label for a range type; melee-short, medium and long have one, any other
 * value maps to LocalizedString.EMPTY.
 */
using Mech.UI.Localization;

namespace Mech.StaticData {

	public static class RangeTypeHelper {
	
		public static LocalizedString ToLocalizedString(this RangeType rt) {
			switch(rt) {
				case RangeType.MELEE_SHORT:
					return LocalizedString.RANGE_MELEESHORT;
				case RangeType.MEDIUM:
					return LocalizedString.RANGE_MEDIUM;
				case RangeType.LONG:
					return LocalizedString.RANGE_LONG;
			}
			return LocalizedString.EMPTY;
		}
	}
}
