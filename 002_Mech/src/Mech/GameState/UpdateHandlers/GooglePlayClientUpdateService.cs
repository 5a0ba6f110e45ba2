/*
 * For Google Play builds, after the base class has disconnected and logged, hands the update to
 * the Android service's ForceGameUpdate.
 */
using Mech.Android;
using Toolbox.DependencyInjection;

namespace Mech.GameState.UpdateHandlers
{
	public class GooglePlayClientUpdateService : ForceClientUpdateService
	{
		[Inject]
		private MechConquestAndroidService androidService;

		protected override void OnForceClientUpdate()
		{
			androidService.ForceGameUpdate();
		}
	}
}
