/*
 * Keeps the base behaviour, so a forced update here only disconnects, logs and warns.
 */
using Toolbox.DependencyInjection;

namespace Mech.GameState.UpdateHandlers
{
	public class ItunesClientUpdateService : ForceClientUpdateService
	{
		public ItunesClientUpdateService() {}
	}
}
