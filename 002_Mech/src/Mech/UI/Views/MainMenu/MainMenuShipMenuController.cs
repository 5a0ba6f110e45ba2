/*
 * Ship-menu sub-view that binds five injected facility controllers to their view groups at
 * initialization and does nothing of its own on enable or disable.
 */
using Views.MainMenu;
using Toolbox.DependencyInjection;
using UI.View;

namespace Mech.UI.Views.MainMenu
{
	public class MainMenuShipMenuController : SubViewController
	{
		[Inject] private ShipMenuResearchCenter2DUIController researchCenter;
		[Inject] private ShipMenuCrewQuarters2DUIController crewQuarters;
		[Inject] private ShipMenuFuelGenerator2DUIController fuelGenerator;
		[Inject] private ShipMenuWarehouse2DUIController warehouse;
		[Inject] private ShipMenuHangar2DUIController hangar;

	    /// <summary>
	    /// The base initialization runs first, then each injected controller is paired with the
	    /// group element it drives.
	    /// </summary>
	    protected override void InitializeController()
		{
            base.InitializeController();

			RegisterSubViewController(researchCenter, MainMenuShipMenuViewElement.grp_research_center);
			RegisterSubViewController(crewQuarters, MainMenuShipMenuViewElement.grp_crew_quarters);
			RegisterSubViewController(fuelGenerator, MainMenuShipMenuViewElement.grp_fuel_generator);
			RegisterSubViewController(warehouse, MainMenuShipMenuViewElement.grp_warehouse);
			RegisterSubViewController(hangar, MainMenuShipMenuViewElement.grp_hangar);
		}

		protected override void OnEnabled()
		{

		}

		protected override void OnDisabled()
		{

		}
	}
}
