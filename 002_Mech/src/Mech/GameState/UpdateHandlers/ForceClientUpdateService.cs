/*
 * Handles a forced client update. Reconnection is blocked before the connection is dropped, then
 * the update is logged with build type, network platform and client version. OnForceClientUpdate
 * then lets a platform subclass act; the base version only logs a warning.
 */
using Mech.Analytics;
using Mech.GameData;
using Mech.Network;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using UnityEngine;

namespace Mech.GameState.UpdateHandlers
{
    public class ForceClientUpdateService
    {
	    [Inject]
		protected MechAnalyticsService AnalyticsService;

	    [Inject]
	    protected Connection connection;

		[Inject]
		private ServerConnectionService serverConnectionService;

		public void ForceClientUpdate() {
			serverConnectionService.BlockReconnection();
			connection.Disconnect();
			AnalyticsService.LogClientUpdate(GameContainer.Config.BuildType, GameContainer.Config.NetworkPlatform, GameContainer.Config.ClientVersion);
			OnForceClientUpdate();
		}

		protected virtual void OnForceClientUpdate()
		{
			Debug.LogWarning( "Client is out of date, at this point, the client should attempt to update!" );
		}
	}
}
