/*
 * Platform an account is tied to; NONE is value 0, so default(NetworkPlatform) yields it.
 */
namespace Mech.Network
{
	public enum NetworkPlatform
	{
		NONE,
		APP_STORE,
		GOOGLE_PLAY,
		FACEBOOK,
		KONGREGATE
	}
}
