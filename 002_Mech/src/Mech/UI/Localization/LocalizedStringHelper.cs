/*
 * Extension that returns a LocalizedString value's phrase, looked up by the value's name.
 */
namespace Mech.UI.Localization
{
	public static class LocalizedStringHelper
	{
		public static string Localize(this LocalizedString localizedString)
		{
			return global::Localization.instance.Dictionary[localizedString.ToString()].Phrase;
		}
	}
}
