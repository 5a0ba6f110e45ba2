/*
 * Tutorial identifiers; UNDEFINED takes 0, so TUTORIAL_01 to TUTORIAL_07 get values 1 to 7.
 */
namespace Mech.StaticData
{
	public enum TutorialKey
	{
		UNDEFINED,
		TUTORIAL_01,
		TUTORIAL_02,
		TUTORIAL_03,
		TUTORIAL_04,
		TUTORIAL_05,
		TUTORIAL_06,
		TUTORIAL_07
	}
}
