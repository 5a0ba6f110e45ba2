/*
 * Builds the battle skill bar from five slot controllers. The first three slots show the pilot's
 * active skills, and the last two show consumables taken from the ship's selected power-ups. A tap
 * that passes the slot's own checks raises OnAction, which the panel turns into a
 * RequestUsePilotSkill call to the turn service plus a pending-skill label. While that label is
 * shown, every slot button is disabled, until ShowSkillUseIndicator(false) is called. Each slot
 * holds either a skill or a consumable, and its button state and colours follow the player's
 * current focus or inventory count.
 */
using System;
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.TurnService;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.Util;
using Toolbox.DependencyInjection;
using UI.View;
using UnityEngine;

namespace Mech.UI.Views.Battle.SkillPanel 
{
    public enum SkillPanelViewElement
    {
        lbl_preparing_for_execution,
        grp_skill_1,
        grp_skill_2,
        grp_skill_3,
        grp_skill_4,
        grp_skill_5,
    }

public class SkillPanelViewController: SubViewController
    {
    [Inject]
    private StaticDataLoader sdl;
    [Inject]
    private PvPBattleTurnService battleTurnService;
    [Inject]
    private SkillSlotViewController skill1Controller;
    [Inject]
    private SkillSlotViewController skill2Controller;
    [Inject]
    private SkillSlotViewController skill3Controller;
    [Inject]
    private SkillSlotViewController skill4Controller;
    [Inject]
    private SkillSlotViewController skill5Controller;

    /// <summary>
    /// True from a skill request until ShowSkillUseIndicator(false); while it is true,
    /// UpdateButtonsEnabled turns every slot button off.
    /// </summary>
    private bool skillRequested = false;

    protected override void InitializeController()
    {
        base.InitializeController();

        RegisterSubViewController(skill1Controller, SkillPanelViewElement.grp_skill_1);
        RegisterSubViewController(skill2Controller, SkillPanelViewElement.grp_skill_2);
        RegisterSubViewController(skill3Controller, SkillPanelViewElement.grp_skill_3);
        RegisterSubViewController(skill4Controller, SkillPanelViewElement.grp_skill_4);
        RegisterSubViewController(skill5Controller, SkillPanelViewElement.grp_skill_5);

        // SkillIndex is the slot number sent to the turn service with each request: slots 0 to 2
        // hold skills and slots 3 and 4 hold consumables.
        skill1Controller.SkillIndex = 0;
        skill2Controller.SkillIndex = 1;
        skill3Controller.SkillIndex = 2;
        skill4Controller.SkillIndex = 3;
        skill5Controller.SkillIndex = 4;

        // All five slots share one handler, which tells them apart by the controller passed in.
        skill1Controller.OnAction += OnActionClicked;
        skill2Controller.OnAction += OnActionClicked;
        skill3Controller.OnAction += OnActionClicked;
        skill4Controller.OnAction += OnActionClicked;
        skill5Controller.OnAction += OnActionClicked;

    }

    protected override void OnEnabled()
    {
        base.OnEnabled();
        // Slot contents are refreshed on every enable, and any pending request left over from
        // before is cleared.
        UpdateSkills();
        ShowSkillUseIndicator(false);
    }

    public void UpdateUI()
    {       
        skill1Controller.UpdateUI();
        skill2Controller.UpdateUI();
        skill3Controller.UpdateUI();
        skill4Controller.UpdateUI();
        skill5Controller.UpdateUI();
    }

    /// <summary>
    /// With show true, the label text is looked up in the Localization dictionary by the enum name
    /// of skillName. The EMPTY default is only used with show false, where no lookup happens.
    /// </summary>
    public void ShowSkillUseIndicator(bool show, LocalizedString skillName = LocalizedString.EMPTY)
    {
        UIView.ShowElement(SkillPanelViewElement.lbl_preparing_for_execution, show);

        if (show)
        {
            var label = global::Localization.instance.Dictionary[skillName.ToString()].Phrase;
            UIView.SetLabel(SkillPanelViewElement.lbl_preparing_for_execution, label);
        }

        skillRequested = show;
        UpdateButtonsEnabled();
    }

    private void OnActionClicked(SkillSlotViewController skillSlotController)
    {
        var skill = skillSlotController.Skill;
        // A skill slot sends its template directly. A consumable slot sends the active skill it
        // grants, looked up by the consumable's SkillId.
        if (skill != null) {
            battleTurnService.RequestUsePilotSkill(skillSlotController.SkillIndex, skill);
            ShowSkillUseIndicator(true, skill.Name.ToLocalizedString());
        } else {
            var consumable = skillSlotController.ConsumableTemplate;
            // Reached only from a consumable slot, whose button handler raises OnAction only when
            // ConsumableTemplate is set and its count is above zero.
            battleTurnService.RequestUsePilotSkill(skillSlotController.SkillIndex, sdl.DATA.ActiveSkillData.SkillList[consumable.SkillId]);
            ShowSkillUseIndicator(true, consumable.LocalizedName.ToLocalizedString());
        }

        

    }

    private void UpdateSkills()
    {
        skill1Controller.SetSkill(GetSkill(0));
        skill2Controller.SetSkill(GetSkill(1));
        skill3Controller.SetSkill(GetSkill(2));
        // Slots 4 and 5 read power-up entries 0 and 1 of the selected ship.
        skill4Controller.SetConsumable(GetConsumableId(0));
        skill5Controller.SetConsumable(GetConsumableId(1));
    }

    private void UpdateButtonsEnabled()
    {
        bool isEnabled = !skillRequested;
        skill1Controller.EnableActionButton(isEnabled);
        skill2Controller.EnableActionButton(isEnabled);
        skill3Controller.EnableActionButton(isEnabled);
        skill4Controller.EnableActionButton(isEnabled);
        skill5Controller.EnableActionButton(isEnabled);
    }

    private int GetConsumableId(int index)
    {
        // The index must lie within SelectedPowerUps; UpdateSkills only passes 0 and 1.
        return GameContainer.Player.SelectedShip.SelectedPowerUps[index];
    }

    private ActiveSkillTemplate GetSkill(int index) 
    {   
        ActiveSkillTemplate[] skills = GameContainer.BattleState.GetPlayerMech().mech.Pilot.ActiveSkills;
        // A pilot with fewer than three active skills leaves the remaining skill slots empty; for
        // example, two skills give null for index 2.
        if (index < skills.Length)
        {
            return skills[index];
        }
        return null;
    }

    }
     
public enum SkillSlotViewElement
    {
        btn_action,
        grp_cube_w_interior,
        grp_cube_wo_interior,
        lbl_focus_cost,
        lbl_no_required_focus,
        lbl_count,
        sprite_skill_icon,
        sprite_skill_bg,
    }

public class SkillSlotViewController: SubViewController
    {
    public Action<SkillSlotViewController> OnAction;

    [Inject]
    private StaticDataLoader sdl;

    /// <summary>
    /// At most one of Skill and ConsumableTemplate is set, because each setter clears the other.
    /// </summary>
    public ActiveSkillTemplate Skill { get; private set;}
    public int SkillIndex { get; set; }
    public ConsumableItemTemplate ConsumableTemplate { get; private set;}

    public void SetSkill(ActiveSkillTemplate newSkill)
    {
        Skill = newSkill;
        ConsumableTemplate = null;
        UpdateUI();
    }

    public void SetConsumable(int consumableId)
    {
        Skill = null;
        if (sdl.DATA.ItemsData.ItemList.ContainsKey(consumableId))
        {
            // The as cast gives null when the item is not a ConsumableItemTemplate, which leaves
            // the slot empty.
            ConsumableTemplate = sdl.DATA.ItemsData.ItemList[consumableId] as ConsumableItemTemplate;    
        }
        UpdateUI();
    }

    protected override void OnEnabled()
    {
        base.OnEnabled();
        // The handler checks again at tap time. A skill needs FocusCost at or below the player's
        // current focus: cost 3 with focus 2 only flashes the no-focus label. A consumable needs a
        // count above zero.
        UIView.SetButtonHandler(SkillSlotViewElement.btn_action, a =>
        {
            if (Skill != null)
            {
                // The skill is available
                if (Skill.FocusCost <= GameContainer.BattleState.PlayerFocus)
                {
                    TweenColor focusCostColorTween = UIView.GetComponent<TweenColor>(SkillSlotViewElement.lbl_focus_cost);
                    focusCostColorTween.Reset();
                    focusCostColorTween.Play(true);
                    
                    TweenPosition focusCostPositionTween = UIView.GetComponent<TweenPosition>(SkillSlotViewElement.lbl_focus_cost);
                    focusCostPositionTween.Reset();
                    focusCostPositionTween.Play(true);

                    if (OnAction != null)
                        OnAction(this);
                }
                else // The skill is available, but there's not enough FOCUS to be performed
                {
                    TweenColor tcNoReqFocus = UIView.GetComponent<TweenColor>(SkillSlotViewElement.lbl_no_required_focus);
                    tcNoReqFocus.Reset();
                    tcNoReqFocus.Play(true);
                }
                                               
            }
            else if (ConsumableTemplate != null && GetConsumableCount() > 0)
            {
                if (OnAction != null)
                    OnAction(this);
            }
        });
    }

    /// <summary>
    /// The button is enabled only if the caller allows it and the slot has a skill or at least one
    /// consumable. The null check covers calls made before the view exists.
    /// </summary>
    public void EnableActionButton(bool enable)
    {
        if (UIView!=null){
            UIView.SetButtonEnabled(SkillSlotViewElement.btn_action, enable && (Skill != null || GetConsumableCount() > 0));
        }
    }

    public void UpdateUI()
    {
        if (UIView == null)
        {
            return;
        }

        if (Skill == null)
        {
            if (ConsumableTemplate != null)
            {
                UIView.ShowElement(SkillSlotViewElement.sprite_skill_icon, true);
                UIView.SetSprite(SkillSlotViewElement.sprite_skill_icon, ConsumableTemplate.Icon);
                var count = GetConsumableCount(); 
                UIView.SetLabel(SkillSlotViewElement.lbl_count, count);
                // A consumable with a count of 0 keeps its icon, greyed with the inactive scheme.
                UIView.SetSpriteColorScheme(SkillSlotViewElement.sprite_skill_icon, count == 0 ? "SKILL_INACTIVE" : "none");
                
            }
            else
            {
                UIView.ShowElement(SkillSlotViewElement.sprite_skill_icon, false);
                EnableActionButton(false);
                UIView.SetSpriteColorScheme(SkillSlotViewElement.sprite_skill_bg, "SKILL_INACTIVE");
            }
        }
        else
        {
            UIView.ShowElement(SkillSlotViewElement.sprite_skill_icon, true);            
            UIView.SetSprite(SkillSlotViewElement.sprite_skill_icon, Skill.Icon, true);
            UIView.SetLabel(SkillSlotViewElement.lbl_no_required_focus, Skill.FocusCost);
            UIView.SetLabel(SkillSlotViewElement.lbl_focus_cost, Skill.FocusCost);
                        
            // Colours follow the focus value at the time of this call, so UpdateUI has to run
            // again whenever focus changes.
            if (Skill.FocusCost <= GameContainer.BattleState.PlayerFocus)
            {
                UIView.SetSpriteColorScheme(SkillSlotViewElement.sprite_skill_bg, SkillTypeHelper.GetColorScheme(Skill.SkillType));
                UIView.SetSpriteColorScheme(SkillSlotViewElement.sprite_skill_icon, null);
            }
            else
            {
                UIView.SetSpriteColorScheme(SkillSlotViewElement.sprite_skill_bg, "SKILL_INACTIVE");
                UIView.SetSpriteColorScheme(SkillSlotViewElement.sprite_skill_icon, "SKILL_INACTIVE");
            }
        }           
    }

    /// <summary>
    /// Returns 0 when there is no consumable, or when the inventory has no entry for its item id.
    /// </summary>
    private int GetConsumableCount() {
        if (ConsumableTemplate == null) {
            return 0;
        }
        var inventory = GameContainer.Player.PlayerInventory;
        if (inventory.Items.ContainsKey(ConsumableTemplate.ItemId))
        {
            return inventory.Items[ConsumableTemplate.ItemId].Count;
        }
        return 0;
    }
    }
}
