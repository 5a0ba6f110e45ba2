/*
 * Shows one battle mech's name, faction icon, health, pilot icon and passive ability icons in a
 * sub-view. SetMechInBattle swaps the shown mech and moves the damage subscription from the old
 * mech to the new one, so health redraws on each hit. Drawing happens only while the view is
 * enabled and a mech is set, and OnEnabled redraws in case the mech was set while hidden. Callers
 * push focus separately through UpdateFocus.
 */
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.TurnService;
using Mech.Model.Galaxy;
using Mech.Model.MechParts;
using Toolbox.DependencyInjection;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.Battle
{
    public class MechInfo2DUIController : SubViewController
    {
        private const string SPRITE_ABILITY_ELEMENT_NAME_PREFIX = "sprt_ability_";
        private MechInBattle mechInBattle;
        private Faction faction;
        [Inject]
        protected PvPBattleTurnService turnService;

        virtual protected void UpdateHealth()
        {
            UIView.SetValue(PlayerBattleInfoElement.prg_health, mechInBattle.HpPerecent);
            UIView.SetLabel(PlayerBattleInfoElement.lbl_health_info, mechInBattle.Hp, mechInBattle.MaxHp);
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            UpdateUI();
        }

        public void UpdateFocus(int focus, int maxFocus)
        {       
            // The progress bar shows the focus fraction; for example, 3 of 5 gives 0.6.
            UIView.SetValue(PlayerBattleInfoElement.prg_focus,  (float)focus/(float)maxFocus );
            UIView.SetLabel(PlayerBattleInfoElement.lbl_focus_info, focus, maxFocus);
        }

        private void UpdateUI()
        {
            if (IsEnabled && mechInBattle != null)
            {
                UIView.SetLabel(PlayerBattleInfoElement.lbl_name, mechInBattle.mech.Name);
                UIView.SetSprite(PlayerBattleInfoElement.sprt_faction_icon, faction.GetFactionIcon(), false);

                UpdateHealth();

                UIView.SetSprite(PlayerBattleInfoElement.sprite_pilot, mechInBattle.mech.Pilot.MechPartTemplate.Icon , false);

                UpdateAbilities();
            }
        }

        private void UpdateAbilities()
        {
            // Ability slots are numbered 1 to 4. Each equipped part with a passive skill fills the
            // next slot, and the slots left over are hidden. Example: two such parts fill slots 1
            // and 2 and hide slots 3 and 4.
            int i = 1;
            foreach(MechPart mp in mechInBattle.mech.GetEquippedItems())
            {
                if(mp.PassiveSkillTemplate != null)
                {
                    UIView.SetSprite( SPRITE_ABILITY_ELEMENT_NAME_PREFIX + i++, mp.PassiveSkillTemplate.IconName , false);
                }
            }

            for (int j = i; j <= 4; j++)
            {
                UIView.SetElementActive(SPRITE_ABILITY_ELEMENT_NAME_PREFIX + j, false);
            }

        }

        public void SetMechInBattle(MechInBattle mechInBattle, Faction faction)
        {
            if (this.mechInBattle != null)
            {
                this.mechInBattle.OnReceivedDamage -= OnReceivedDamage;
            }
            this.mechInBattle = mechInBattle;
            this.faction = faction;
            mechInBattle.OnReceivedDamage += OnReceivedDamage;
            UpdateUI();
        }

        private void OnReceivedDamage(int dmg)
        {
            // The damage amount is not used; health is read again from the mech.
            UpdateHealth();
        }
    }
}
