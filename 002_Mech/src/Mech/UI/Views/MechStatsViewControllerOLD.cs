/*
 * Shows a mech's power, attack, health and speed as formatted labels and slider ratios taken from
 * an assigned Stats object, and falls back to zeros when none is assigned. It redraws when the
 * subview is enabled and whenever the owner calls UpdateUI after assigning mechStats. The attack
 * and health labels pair the current total with the Stats maximum constants, while power and speed
 * show only the current value and have fewer sliders.
 */
using UI.View;
using Mech.Stats.Container;

namespace Mech.UI.Views
{
    public class MechStatsViewControllerOLD : SubViewController
    {
        /// <summary>
        /// The {0} and {1} placeholders are filled by string.Format in UpdateUI.
        /// </summary>
        private const string POWER_LABEL_TEXT = "MechPerformance: {0}";
        private const string ATTACK_LABEL_TEXT = "Attack: {0}/{1}";
        private const string HP_LABEL_TEXT = "HP: {0}/{1}";
        private const string SPEED_LABEL_TEXT = "Speed: {0}";

        
        /// <summary>
        /// The owning screen assigns this before calling UpdateUI. A null value switches the
        /// display to zeros.
        /// </summary>
        public Stats.Container.Stats mechStats;

        /// <summary>
        /// Enabling repaints from whatever mechStats holds at that moment, which may be stale until
        /// the owner assigns it again.
        /// </summary>
        protected override void OnEnabled()
        {
            UpdateUI();
        }

        public void UpdateUI()
        {
            if (UIView == null)
            {
                return;
            }

            if (mechStats != null)
            {
                UIView.SetLabel(MechStatsElement.PowerConsumption, string.Format(POWER_LABEL_TEXT, mechStats.TotalPower));
                // Power has only a current slider and no max-potential slider, unlike attack,
                // health and speed.
                UIView.SetValue(MechStatsElement.PowerCurrentSlider, mechStats.GetTotalPowerToBestPowerRatio());

                UIView.SetLabel(MechStatsElement.Attack, string.Format(ATTACK_LABEL_TEXT, mechStats.TotalAttack, Stats.Container.Stats.MAXED_OUT_ATTACK_VALUE));
                UIView.SetValue(MechStatsElement.AttackCurrentSlider, mechStats.GetTotalAttackToBestAttackRatio());
                UIView.SetValue(MechStatsElement.AttackMaxPotentialSlider,mechStats.GetTotalMaxAttackToBestAttackRatio());

                UIView.SetLabel(MechStatsElement.Health, string.Format(HP_LABEL_TEXT, mechStats.TotalHp, Stats.Container.Stats.MAXED_OUT_HEALTH_VALUE));
                UIView.SetValue(MechStatsElement.HealthCurrentSlider, mechStats.GetTotalHpToBestHpRatio());
                UIView.SetValue(MechStatsElement.HealthMaxPotentialSlider, mechStats.GetTotalMaxHpToBestHpRatio());

                UIView.SetLabel(MechStatsElement.Speed, string.Format(SPEED_LABEL_TEXT, mechStats.TotalSpeed));
                UIView.SetValue(MechStatsElement.SpeedCurrentSlider, mechStats.GetTotalSpeedToBestSpeedRatio());
                UIView.SetValue(MechStatsElement.SpeedMaxPotentialSlider, mechStats.GetTotalMaxSpeedToBestSpeedRatio());
            }
            else
            {
                // The null path keeps the same label layout, so attack reads "Attack: 0/" followed
                // by the maximum constant. Every slider is set to 0.
                UIView.SetLabel(MechStatsElement.PowerConsumption, (string.Format(POWER_LABEL_TEXT, 0)));
                UIView.SetValue(MechStatsElement.PowerCurrentSlider, 0);

                UIView.SetLabel(MechStatsElement.Attack, (string.Format(ATTACK_LABEL_TEXT, 0, Stats.Container.Stats.MAXED_OUT_ATTACK_VALUE)));
                UIView.SetValue(MechStatsElement.AttackCurrentSlider, 0);
                UIView.SetValue(MechStatsElement.AttackMaxPotentialSlider, 0);

                UIView.SetLabel(MechStatsElement.Health, (string.Format(HP_LABEL_TEXT, 0, Stats.Container.Stats.MAXED_OUT_HEALTH_VALUE)));
                UIView.SetValue(MechStatsElement.HealthCurrentSlider, 0);
                UIView.SetValue(MechStatsElement.HealthMaxPotentialSlider, 0);

                UIView.SetLabel(MechStatsElement.Speed, (string.Format(SPEED_LABEL_TEXT, 0)));
                UIView.SetValue(MechStatsElement.SpeedCurrentSlider, 0);
                UIView.SetValue(MechStatsElement.SpeedMaxPotentialSlider, 0);
            }
        }
    }
       
}
