/*
 * Extension methods that turn a RewardType into UI strings: a display name, an icon sprite name
 * and a color key. The four token types get localized labels through Localization.instance and
 * share one icon, so only their color key tells them apart. Reward types the switches don't list
 * fall back to an enum-derived name, a null icon and the color key "none".
 */
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.Util;

namespace Mech.Battle {
    public static class RewardTypeUtil {

        private const string LARGE_TOKENS_STRING_KEY = "test";

        public static string GetDisplayStr(this RewardType rewardType) {
            switch (rewardType) {
                case RewardType.LARGE_TOKENS:
                    return Localization.instance.Get(LocalizedString.LBL_LARGE_TOKENS.ToString());
                case RewardType.SMALL_TOKENS:
                    return Localization.instance.Get(LocalizedString.LBL_SMALL_TOKENS.ToString());
                case RewardType.RARE_TOKENS:
                    return Localization.instance.Get(LocalizedString.LBL_RARE_TOKENS.ToString());
                case RewardType.ULTRA_RARE_TOKENS:
                    return Localization.instance.Get(LocalizedString.LBL_ULTRA_RARE_TOKENS.ToString());
                // Reward types other than tokens get no localized lookup; their text comes from
                // EnumUtil.EnumToString.
                default:
                    return EnumUtil.EnumToString(rewardType);
            }
        }

        public static string GetIcon(this RewardType type) {
            switch (type) {
                case RewardType.CREDITS:
                    return "icon_Credit";
                case RewardType.DIAMONDS:
                    return "icon_Diamond";                
                case RewardType.FUEL:
                    return "icon_Fuel";
                case RewardType.LARGE_TOKENS:
                case RewardType.RARE_TOKENS:
                case RewardType.ULTRA_RARE_TOKENS:
                case RewardType.SMALL_TOKENS:
                    return "token_icon_white";
                case RewardType.FACTION_POINTS:
                    return "icon_Faction";
                // Unlisted reward types return null, so callers have to handle a missing icon.
                default:
                    return null;
            }
        }

        public static string GetIconColor(this RewardType type) {
            switch (type) {
                case RewardType.SMALL_TOKENS:
                    return "MEDAL_BRONZE";
                case RewardType.LARGE_TOKENS:
                    return "MEDAL_SILVER";
                case RewardType.RARE_TOKENS:
                    return "MEDAL_RARE";
                case RewardType.ULTRA_RARE_TOKENS:
                    return "MEDAL_ULTRA_RARE";
                // Unlisted types return the string "none" rather than null.
                default:
                    return "none";
            }
        }
    }
}
