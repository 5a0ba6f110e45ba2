/*
 * Identifiers for nine assistance entries. ASSISTANCE_1 is value 0, unlike TutorialKey, which
 * starts numbering at 1.
 */
namespace Mech.TutorialAssistance
{
	public enum TutorialAssistanceKey
	{
		ASSISTANCE_1,
		ASSISTANCE_2,
		ASSISTANCE_3,
		ASSISTANCE_4,
		ASSISTANCE_5,
		ASSISTANCE_6,
		ASSISTANCE_7,
		ASSISTANCE_8,
		ASSISTANCE_9
	}
}
