/*
 * Open Graph actions a player can publish: conquer, recruit or upgrade.
 */
namespace Mech.SocialPlatforms.Facebook.OpenGraph
{
	public enum FbOpenGraphActionType
	{
		Conquer,
		Recruit,
		Upgrade
	}
}
