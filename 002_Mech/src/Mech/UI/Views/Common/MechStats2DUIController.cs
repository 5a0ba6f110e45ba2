/*
 * Fills a mech stats panel with power, damage, HP and speed labels and bars from the assigned
 * stats container, plus a battle HP bar. Callers set mechStats and call UpdateUI, or assign
 * BattleHp, which redraws at once. With no stats, every label shows dashes and every bar is set to
 * zero.
 */
using Mech.Stats.Container;
using UI.View;

namespace Mech.UI.Views.Common
{
	public class MechStats2DUIController : SubViewController
    {
		public Stats.Container.Stats mechStats;
		/// <summary>
		/// Stays -1 until BattleHp is assigned, and that value is what the battle HP label shows
		/// until then.
		/// </summary>
		float battleHp = -1f;

		/// <summary>
		/// Write-only; the int is stored as a float, so the ratio in UpdateUI uses float division.
		/// </summary>
		public int BattleHp
		{
			set
			{
				battleHp = value;
				UpdateUI();
			}
		}

		protected override void OnEnabled()
		{
			UpdateUI();
		}


		public void UpdateUI()
		{
			// Returns early when no view is attached yet, so BattleHp can be set before the view
			// exists and OnEnabled draws it later.
			if(UIView == null)
				return;
			if(mechStats != null)
			{
				UIView.SetLabel(MechStats2DUIElement.lbl_power, mechStats.TotalPower);
				UIView.SetLabel(MechStats2DUIElement.lbl_dmg, mechStats.TotalAttack);
				UIView.SetValue(MechStats2DUIElement.pb_dmg_current, mechStats.GetTotalAttackToBestAttackRatio());
				UIView.SetValue(MechStats2DUIElement.pb_dmg_max_potential, mechStats.GetTotalMaxAttackToBestAttackRatio());

				UIView.SetLabel(MechStats2DUIElement.lbl_hp, mechStats.TotalHp);
				UIView.SetValue(MechStats2DUIElement.pb_hp_current, mechStats.GetTotalHpToBestHpRatio());
				UIView.SetValue(MechStats2DUIElement.pb_hp_max_potential, mechStats.GetTotalMaxHpToBestHpRatio());

				UIView.SetLabel(MechStats2DUIElement.lbl_spd, mechStats.TotalSpeed);
				UIView.SetValue(MechStats2DUIElement.pb_spd_current, mechStats.GetTotalSpeedToBestSpeedRatio());
				UIView.SetValue(MechStats2DUIElement.pb_spd_max_potential, mechStats.GetTotalMaxSpeedToBestSpeedRatio());

				UIView.SetLabel(MechStats2DUIElement.lbl_battle_hp, battleHp);
				// Battle HP as a fraction of total HP, e.g. 50 of 200 gives 0.25.
				UIView.SetValue(MechStats2DUIElement.pb_battle_hp, battleHp / mechStats.TotalHp);
			}
			else
			{
				UIView.SetLabel(MechStats2DUIElement.lbl_power, "---");
				UIView.SetLabel(MechStats2DUIElement.lbl_dmg, "---");
				UIView.SetValue(MechStats2DUIElement.pb_dmg_current, 0);
				UIView.SetValue(MechStats2DUIElement.pb_dmg_max_potential, 0);

				UIView.SetLabel(MechStats2DUIElement.lbl_hp, "---");
				UIView.SetValue(MechStats2DUIElement.pb_hp_current, 0);
				UIView.SetValue(MechStats2DUIElement.pb_hp_max_potential, 0);

				UIView.SetLabel(MechStats2DUIElement.lbl_spd, "---");
				UIView.SetValue(MechStats2DUIElement.pb_spd_current, 0);
				UIView.SetValue(MechStats2DUIElement.pb_spd_max_potential, 0);

				UIView.SetLabel(MechStats2DUIElement.lbl_battle_hp, "---");
				UIView.SetValue(MechStats2DUIElement.pb_battle_hp, 0);
			}
		}
	}
}
