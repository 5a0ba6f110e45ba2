/*
 * Builds one planet view controller for each planet of the player's galactic war when the scene is
 * enabled, and destroys them all on disable. Each controller's planet click is subscribed to the
 * 2D controller's selected-planet setter.
 */
using Assets.Scripts.Mech.UI.Views.GalacticWar;
using Mech.GameData;
using Mech.UI.Views.GalacticWar;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Toolbox.Unity;
using Toolbox.Util.Resources;
using UnityEngine;

namespace Mech.SceneControllers
{
	public class GalacticWarSceneController : SceneController
	{
		private const string PLANET_PREFAB = "Scene3DPrefabs/GalacticWar/Planet";

		[Inject]
		private GlobalEventDispatcher globalEventDispatcher;

		[Inject]
		private SYRINIAResources syriniaResources;

		[Inject]
		private ViewControllerFactory viewControllerFactory;

		[Inject]
		private MonoBehaviourWrapper monoBehaviourWrapper;

		[Inject]
		private GalacticWarUI2DController galacticWarUi2DController;

		private List<PlanetViewController> planetControllers = new List<PlanetViewController>();

		protected override LoadingStatus OnEnable()
		{
			LoadingStatus loadingStatus = null;
			foreach(var planet in GameContainer.Player.GalacticWar.Planets.Values)
			{
				// Each controller is created by the injected factory and given its planet before
				// it is enabled.
				var pvc = viewControllerFactory.CreateViewController<PlanetViewController>();
				pvc.SetPlanet(planet);
				pvc.OnPlanetClicked += galacticWarUi2DController.SetSelectedPlanet;

				// Only the first planet's loading status is returned; the rest are enabled without
				// it being kept. With no planets the method returns null.
				if(loadingStatus == null)
				{
					loadingStatus = pvc.Enable();
				}
				else
				{
					pvc.Enable();
				}

				planetControllers.Add(pvc);
			}

			return loadingStatus;
		}

		protected override void OnDisable()
		{
			// The list is cleared here, so a later enable starts from an empty list.
			foreach(var controller in planetControllers)
			{
				controller.Destroy();
			}
			planetControllers.Clear();
		}
	}
}
