using Mech.GameData;
using Mech.StaticData;
using Mech.UI.Views.MainMenu.ResearchCenter;
using Toolbox.DependencyInjection;
using ToolboxScripts.UI;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.DynamicViews
{
	/// <summary>
	/// One row of the research list. SetData must be called before the view shows anything; until
	/// then UpdateUI returns early.
	/// </summary>
	public class TechnologyViewDynamicController : DynamicViewController
	{
		[Inject] private TechnologyService technologyService;
		[Inject] private GlobalEventDispatcher ged;

		private TechnologyData technologyData;
        private TechnologyUIData tud = null;

        public override string ViewFilePath { get { return "MainMenu/RcTechnologyEntry"; } }

		protected override void OnEnabled()
		{
			this.UIView.SetButtonHandler(RcTechnologyEntryViewElement.btn_research, (UIElement a) => 
				{
					OnClick_Research();
				});

			ged.OnUpdatedTechnology += OnUpdatedTechnology;
			ged.OnSwitchedShip += OnSwitchedShip;
			ged.OnShipChanged += OnShipChanged;

			UpdateUI();
		}

		protected override void OnDisabled()
		{
			ged.OnUpdatedTechnology -= OnUpdatedTechnology;
			ged.OnSwitchedShip -= OnSwitchedShip;
			ged.OnShipChanged -= OnShipChanged;
		}

		private void UpdateUI()
		{
			if(this.UIView == null || tud == null)
			{
				return;
			}

            this.UIView.SetLabel(RcTechnologyEntryViewElement.lbl_technology_name,  tud.Name);
            this.UIView.SetLabel(RcTechnologyEntryViewElement.lbl_technology_description, tud.Description);
            this.UIView.SetLabel(RcTechnologyEntryViewElement.lbl_technology_lvl, tud.Lvl, tud.MaxLvl);
            this.UIView.SetSprite(RcTechnologyEntryViewElement.sprite_technology_icon, tud.IconName);



			// setup button
			bool canBeResearched = tud.CanBeResearched;
            // The research button needs both the requirement met and at least one research point.
            this.UIView.SetButtonEnabled(RcTechnologyEntryViewElement.btn_research, canBeResearched && GetResearchPoints() > 0);

			if(canBeResearched)
			{
				// if the technology can be researched, then remove the group that displays requirements for the technololgy
                this.UIView.ShowElement(RcTechnologyEntryViewElement.grp_requirements, false);
			}
			else 
			{
				// A null message means max level, so the requirements group is hidden.
				LocalizedMessage message = tud.RequiredTechnologyMessage;
				bool showRequirements = message != null;
                this.UIView.ShowElement(RcTechnologyEntryViewElement.grp_requirements, showRequirements);
				if(message != null)
				{
                    this.UIView.SetLabel(RcTechnologyEntryViewElement.lbl_required_skill_name, message);
				}
			}
		}

		#region Incoming events

		private void OnUpdatedTechnology(global::Mech.Model.Ship.Ship ship, TechnologyTemplate oldTech, TechnologyTemplate newTech)
		{
			if(ship == GameContainer.Player.SelectedShip)
			{
				// this is to see if the required technology for this technology has been upgraded, and if so, then we need to update UI to activate 'research button' for this technology
				if(newTech.Id == tud.Id || newTech.Id == tud.RequiredTechnologyId)
				{
					UpdateUI();
				}
			}
		}

		private void OnSwitchedShip()
		{
			// to reflect the changes in research points available, update view
			UpdateUI();
		}
		
		private void OnShipChanged(global::Mech.Model.Ship.Ship ship)
		{
			// to reflect the changes in research points available, update view
			if(GameContainer.Player.SelectedShip == ship)
			{
				UpdateUI();
			}
		}

		#endregion

		#region UI events

		private void OnClick_Research()
		{
			this.technologyService.ResearchTechnology(tud.Id, GameContainer.Player.SelectedShip.UniqueId);
		}
		#endregion

		#region Helper methods

		internal void SetData(TechnologyUIData tud, TechnologyData technologyData)
		{
			this.technologyData = technologyData;
			this.tud = tud;
			
			UpdateUI();
		}

		private int GetResearchPoints()
		{
		    return GameContainer.Player.SelectedShip.TechnologyPoints;
		}
		#endregion
	}
}
