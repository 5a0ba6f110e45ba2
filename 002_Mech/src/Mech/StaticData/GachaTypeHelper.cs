/*
 * Maps each of the five gacha types to its localized name key. There is no fallback: any other
 * value throws ArgumentOutOfRangeException, so a new gacha type needs a case here.
 */
using System;
using Mech.UI.Localization;

namespace Mech.StaticData {
	public static class GachaTypeHelper {
		
		public static LocalizedString ToLocalizedString(this GachaType gachaType) {
			switch(gachaType) {
				case GachaType.PREMIUM_GACHA:
					return LocalizedString.GACHA_PREMIUM;
				case GachaType.LARGE_TOKEN_GACHA:
					return LocalizedString.GACHA_LARGE;
				case GachaType.SMALL_TOKEN_GACHA:
					return LocalizedString.GACHA_SMALL;
				case GachaType.RARE_GACHA:
					return LocalizedString.GACHA_RARE;
				case GachaType.ULTRA_GACHA: 
					return LocalizedString.GACHA_ULTRA;
			}
			throw new ArgumentOutOfRangeException("gachaType");
		}
	}
}
