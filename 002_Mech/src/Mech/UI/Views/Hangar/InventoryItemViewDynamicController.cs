/*
 * Draws one inventory entry from a MechPart, switching between a pilot layout and a mech part
 * layout and showing a highlight when selected. SetItemData and OnEnabled both call UpdateUI,
 * which does nothing while UIView is null, so data set before the view exists is drawn once it is
 * enabled.
 */
namespace Mech.UI.Views.Hangar {
	using Toolbox.DependencyInjection;
	using global::UI.View;
	using UI.UIScripts;
	using Stats.Container;
	using Model.MechParts;

	public class InventoryItemViewDynamicController : DynamicViewController {
		[Inject]
		private StatsFactory statsFactory;
		private bool selected = false;
		private MechPart item = null;

		public override string ViewFilePath {
			get {
				return "Hangar/InventoryItemEntry";
			}
		}

		public override bool Selected {
			get {
				return selected;
			}
			set {
				selected = value;
				UpdateSelection();
			}
		}

		protected override void OnEnabled() {
			base.OnEnabled();
			UpdateUI();
		}

		public MechPart GetItem() {
			return item;
		}

		public void SetItemData(MechPart item) {
			this.item = item;
			UpdateUI();
		}

		public void UpdateUI() {
			if (UIView != null) {
				// Pilots are MechParts too, so the type test decides the layout; everything else
				// takes the mech part branch.
				if (item is Pilot) {
					UpdatePilotUI(item as Pilot);
				} else {
					UpdateMechPartUI();
				}
				UpdateSelection();
			}
		}

		private void UpdateSelection() {
			UIView.ShowElement(InventoryItemUI2DElement.sprite_selected_bg, selected);
		}

		private void UpdateMechPartUI() {
			UIView.ShowElement(InventoryItemUI2DElement.grp_pilot, false);
			UIView.ShowElement(InventoryItemUI2DElement.grp_mech_part, true);
			UIView.SetSprite(InventoryItemUI2DElement.sprite_item, item.MechPartTemplate.Icon);
			UIView.ExecuteOnComponents<RankViewController>(InventoryItemUI2DElement.rank_item, 
				(rk) => rk.SetRarity(item.MechPartTemplate.Rarity)
			);
			var colorWidget = UIView.GetComponent<UISprite>(InventoryItemUI2DElement.color);
			// The colour swatch is optional in the view, so a missing component only skips the
			// tint.
			if (colorWidget != null) {
				colorWidget.color = item.Color;
			}
			var equipment = item.MechPartTemplate;
			UIView.SetLabel(InventoryItemUI2DElement.lbl_item_power, equipment.PowerReq);
		}

		private void UpdatePilotUI(Pilot pilot) {
			UIView.ShowElement(InventoryItemUI2DElement.grp_pilot, true);
			UIView.ShowElement(InventoryItemUI2DElement.grp_mech_part, false);
			UIView.SetSprite(InventoryItemUI2DElement.sprite_pilot, item.MechPartTemplate.Icon);
			// Pilots show level values here in place of the power requirement used for parts.
			UIView.SetLabel(InventoryItemUI2DElement.lbl_pilot_lvl, pilot.Level, pilot.MaxLevel);
		}
	}
}
