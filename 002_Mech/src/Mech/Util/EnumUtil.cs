using System;
using Mech.UI.Localization;
using ToolboxScripts.UI;

namespace Mech.Util
{
    public static class EnumUtil
    {
        /// <summary>
        /// Turns an underscore name into words, for example HANGAR_SLOT becomes "HANGAR SLOT", with
        /// only the first character of each piece forced upper.
        /// </summary>
        public static string EnumToString(this Enum enumValue)
        {
            var pieces = enumValue.ToString().Split('_');

            var result = StringUtil.UpperCaseFirstCharacter(pieces[0]);
            
            for (int i = 1; i < pieces.Length; i++)
            {
                result += " " + StringUtil.UpperCaseFirstCharacter(pieces[i]);
            }
            
            return result;
        }

        public static LocalizedString ToLocalizedString(this string stringValue)
        {
            // Case-sensitive. Throws if the string is not a LocalizedString member name.
            return (LocalizedString)Enum.Parse(typeof(LocalizedString), stringValue);
        }

        /// <summary>
        /// The key with the values to format into its phrase, for example a skill description with
        /// its focus cost.
        /// </summary>
        public static LocalizedMessage ToLocalizedString(this string stringValue, params object[] parameters)
        {
            return new LocalizedMessage(stringValue.ToLocalizedString(), parameters);
        }
    }
}
