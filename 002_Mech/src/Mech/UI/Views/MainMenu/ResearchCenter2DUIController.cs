/*
 * Drives the research-center panel: it shows the selected ship's research points and fills a list
 * with one entry controller per technology id in the static technology data. Subscriptions made in
 * OnEnabled are removed in OnDisabled; ship changes and ship switches refresh only the points
 * label, while a successful tree reset rebuilds the whole list. The reset button checks for
 * researched technologies locally, asks for a diamond spend confirmation and only then sends the
 * reset packet.
 */
using Mech.Config;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Model.Ship.Technology;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.UI.Views.DynamicViews;
using Mech.UI.Views.MainMenu.ResearchCenter;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.UI;
using Mech.Analytics;

namespace Mech.UI.Views.MainMenu
{
	public class ResearchCenter2DUIController : ViewController
	{
		[Inject] private ViewControllerFactory viewControllerFactory;
		[Inject] private StaticDataLoader sdl;
		[Inject] private GlobalEventDispatcher ged;
		[Inject] private MechPopupService popupService;
		[Inject] private Connection connection;
		[Inject] private MechGuiService guiService;
		

		private UIListTechnologyViewController technologyListController;

		public override string ViewFilePath { get { return "MainMenu/ResearchCenterPanelUI2D"; } }
		protected override bool Disables3DUICamera
		{
			get { return true; }
		}

		protected override void OnEnabled()
		{
			// The list component is fetched on every enable, before UpdateUI first uses it.
			technologyListController = this.UIView.GetComponent<UIListTechnologyViewController>(ResearchCenterViewElement.uilist_tchnologies);

			ged.OnShipChanged += OnShipChanged;
			ged.OnSwitchedShip += OnSwitchedShip;
			ged.OnSuccessfulyResetTechnologyTree += UpdateUI;

			this.UIView.SetButtonHandler(ResearchCenterViewElement.btn_reset_research, OnResetResearch);
			this.UIView.SetButtonHandler(ResearchCenterViewElement.btn_hide, (element) =>
				{
					guiService.DisablePanel<ResearchCenter2DUIController>();
				});

			// update ui
			UpdateUI();
		}

		private void OnResetResearch(UIElement elementClicked)
		{
			var selectedShip = GameContainer.Player.SelectedShip;
			// With no researched technologies the reset is refused through an error popup, and
			// neither a diamond prompt nor a packet is produced.
			if (selectedShip.ShipTechnologies.Technologies.Count == 0)
			{
				popupService.DisplayErrorPopupController(new ToolboxScripts.UI.LocalizedMessage(LocalizedString.LBL_NO_NEED_TO_RESET_TREE));
			}
			else
			{
				// The packet is built inside the confirm callback, so it carries the ship selected
				// when the player confirms rather than when the button was clicked.
				popupService.DisplayDiamondSpendConfirm(GameContainer.ClientConfig.Get<int>(ClientConfigKey.TECHNOLOGY_RESET_COST_DIAMONDS), LocalizedString.LBL_PURCHASE_RESET_TECHNOLOGY, DiamondPurchaseInitiator.RESET_TECH_TREE, () =>
				{
					connection.SendPacket(new CM_RESET_TECHNOLOGIES{
						shipOid = GameContainer.Player.SelectedShip.ShipUniqueId
					});
				});
			}
		}

		protected override void OnDisabled()
		{
			ged.OnShipChanged -= OnShipChanged;
			ged.OnSwitchedShip -= OnSwitchedShip;
			ged.OnSuccessfulyResetTechnologyTree -= UpdateUI;
		}

		private void UpdateUI()
		{
			UpdateTechPointsLabel();
			RefreshListContent();
		}

		private void UpdateTechPointsLabel()
		{
			this.UIView.SetLabel(ResearchCenterViewElement.lbl_research_points, LocalizedString.RC_RP_AVAILABLE, GetResearchPoints());
		}

		private void OnShipChanged(Ship ship)
		{
			if (ship == GameContainer.Player.SelectedShip) UpdateTechPointsLabel();
		}

		private void OnSwitchedShip()
		{
			UpdateTechPointsLabel();
		}

		private void RefreshListContent()
		{
			// Existing entries are removed first, so repeated refreshes do not duplicate rows;
			// each new entry receives its data through SetData before being added.
			technologyListController.RemoveAllItems();

			var items = new System.Collections.Generic.List<TechnologyViewDynamicController>();
			var technologies = GetTechnologies();
			foreach (var technology in technologies)
			{
				var item = viewControllerFactory.CreateViewController<TechnologyViewDynamicController>();
				item.SetData(technology, sdl.DATA.TechnologyData);
				items.Add(item);
			}

			technologyListController.AddItems(items.ToArray());
		}

		private int GetResearchPoints()
		{
			return GameContainer.Player.SelectedShip.TechnologyPoints;
		}

		/// <summary>
		/// One TechnologyUIData per id, in the order TechnologyIds yields; ship levels are not read
		/// here but each time an entry's properties are read.
		/// </summary>
		private System.Collections.Generic.List<TechnologyUIData> GetTechnologies()
		{
			var techData = sdl.DATA.TechnologyData;
			var technologies = new System.Collections.Generic.List<TechnologyUIData>();
			foreach (var techId in techData.TechnologyIds)
			{
				technologies.Add(new TechnologyUIData(techId, techData));
			}
			return technologies;
		}
	}
}
