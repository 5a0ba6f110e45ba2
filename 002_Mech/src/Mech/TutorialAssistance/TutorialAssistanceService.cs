/*
 * Runs the tutorial-assistance system once the main tutorial ends. It loads one prefab per
 * TutorialAssistanceKey and files each of its cases under every trigger that the case's conditions
 * use. Game and UI events become TriggerContexts. FireTriggers checks the cases filed under each
 * fired trigger and shows one matching case, chosen at random, in a popup. Show counts limit
 * repeats, either per session or saved in player settings, and no popup starts while another is
 * open.
 */
using System;
using System.Collections.Generic;
using Mech.Battle;
using Mech.Model;
using Mech.Model.MechParts;
using Mech.Model.Player;
using Mech.Model.Ship;
using Mech.Model.Player.Settings;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.TutorialAssistance.Template;
using Mech.UI.Popup;
using Mech.UI.Views.GalacticWar;
using Mech.UI.Views.MainMenu;
using Mech.UI.Views.MainMenu.Shop;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using UnityEngine;
using Toolbox.Util.Resources;

namespace Mech.TutorialAssistance
{
	public class TutorialAssistanceService : InitializeDependency
	{
		[Inject] MechGuiService guiService = null;
		[Inject] MechPopupService popupService = null;
		[Inject] PlayerSettingsManager playerSettings = null;
		[Inject] SYRINIAResources resources = null;
		[Inject] GlobalEventDispatcher ged;

		/// <summary>
		/// Set while a popup is open and cleared by the popup's close callback. Triggers fired in
		/// the meantime are dropped, not queued.
		/// </summary>
		bool IsShowingAssistancePopup;
		readonly System.Random rnd = new System.Random();
		/// <summary>
		/// Maps each trigger type to the cases to check when it fires. A case appears in one list
		/// per distinct trigger it uses.
		/// </summary>
		readonly Dictionary<TriggerType, List<TutorialAssistanceCase>> tutorialsByTriggers = new Dictionary<TriggerType, List<TutorialAssistanceCase>>();

		public void Initialize()
		{
			ged.OnTutorialFinished += StartAssistance;
		}

		void StartAssistance()
		{
			foreach (TutorialAssistanceKey taKey in Enum.GetValues(typeof(TutorialAssistanceKey)))
			{
				// Each prefab is found by the key's name under this folder, and its cases are
				// registered in the load callback.
				resources.Instantiate<GameObject>("UI/ViewPrefabs/Tutorial/" + taKey, go =>
				{
					var ta = go.GetComponent<TutorialAssistanceTemplate>();
					RegisterTutorialAssistance(ta);
				});
			}
			RegisterEventListeners();
		}

		void RegisterEventListeners()
		{
			Player player = GameData.GameContainer.Player;
			// A lost base-assault battle fires both triggers in one batch, so at most one popup
			// results.
			ged.OnBattleFinished += (result, infos, crosshairGrade) =>
			{
				var triggers = new List<TriggerContext>();
				if (result == BattleResult.LOSE)
				{
					triggers.Add(new TriggerContext(TriggerType.DEFEATED));
				}
				if (GameData.GameContainer.BattleState.BattleType == BattleType.BASE_ASSAULT)
				{
					triggers.Add(new TriggerContext(TriggerType.BASE_ASSAULT_BATTLE));
				}
				FireTriggers(triggers.ToArray());
			};
			ged.OnBuildingNewMech += () => FireTrigger(TriggerType.BUILDING_MECH);
			// GOT_PILOT fires only for a newly added pilot, when old is false. The storage-space
			// trigger fires for every added item.
			ged.OnInventoryItemAdded += (part, old) =>
			{
				var list = new List<TriggerContext>();
				if (!old && part is Pilot)
				{
					list.Add(new TriggerContext(TriggerType.GOT_PILOT, part.MechPartTemplate));
				}
				list.Add(new TriggerContext(TriggerType.PARTS_STORAGE_SPACE_CHNAGE));
				FireTriggers(list.ToArray());
			};
			ged.OnInventoryItemRemoved += _ => FireTrigger(TriggerType.PARTS_STORAGE_SPACE_CHNAGE);
			ged.OnMechEquipChanged += (mech, part, slot) =>
			{
				if (part is Pilot)
				{
					FireTrigger(TriggerType.EQUIP_PILOT, part.MechPartTemplate);
				}
			};
			// Assembling a mech also counts as equipping its pilot, so EQUIP_PILOT rank conditions
			// are checked here too.
			ged.OnMechAssembled += mech =>
			FireTriggers(
				new TriggerContext(TriggerType.ASSEMBLED_MECH), 
				new TriggerContext(TriggerType.EQUIP_PILOT, mech.Pilot.Template)
				);
			ged.OnGoldCountChanged += () => FireTrigger(TriggerType.STORAGES_FREE_SPACE_CHANGE);
			// ConditionTemplate unboxes the argument of this trigger, and of the achievement,
			// collector and ship-level triggers, with (int), so each argument must be a boxed int.
			ged.OnPowerReamingChangedTo += (powerReaming) => FireTrigger(TriggerType.POWER_REAMING_CHANGE, powerReaming);
			ged.OnAchievementCompleted += (template) => FireTrigger(TriggerType.COMPLETED_ACHIEVEMENT, template.AchievementId);
			ged.OnPlayerChanged += () => FireTrigger(TriggerType.MEDALS_COUNT_CHANGED);
			ged.OnGoldCollectorUpgradeFinished += collector =>
			{
				// A collector reaching level 1 changes the count, so the ship's current collector
				// count is sent only then.
				if (collector.CurrentTemplate.Lvl == 1)
				{
					FireTrigger(TriggerType.COLLECTORS_COUNT_CHANGED, player.GetShip(collector.ShipUniqueId).GoldCollectors.Count);
				}
			};
			ged.OnShipUpgradeFinished += ship => FireTrigger(TriggerType.SHIP_LVL_CHANGED, ship.Template.Lvl);
			guiService.OnUIEnabled += (controller) =>
			{
				if (controller is PartsShopPanelUI2DController)
				{
					FireTrigger(TriggerType.OPENED_PARTS_SHOP);
				}
				else if (controller is OpponentMatchingUI2DController)
				{
					FireTrigger(TriggerType.OPENED_OPPONENT_MATCHING);
				}
			};
		}

		void FireTrigger(TriggerType trigger, object arg = null)
		{
			FireTriggers(new TriggerContext(trigger, arg));
		}

		/// <summary>
		/// Matching cases from every trigger in the batch go into one list. A case that matches two
		/// triggers is listed twice and is twice as likely to be picked. The popup is shown only
		/// after all lists are walked, so unregistering a case never changes a list while it is
		/// being enumerated.
		/// </summary>
		void FireTriggers(params TriggerContext[] triggers)
		{
			if (IsShowingAssistancePopup)
			{
				return;
			}
			var tutorialsToFire = new List<TutorialAssistanceCase>();
			foreach (var trigger in triggers)
			{
				var ctx = new ConditionContext(trigger, rnd, guiService);
				List<TutorialAssistanceCase> tacs;
				if (tutorialsByTriggers.TryGetValue(trigger.TriggerType, out tacs))
				{
					foreach (var tac in tacs)
					{
						if (tac.CheckCondition(ctx))
						{
							tutorialsToFire.Add(tac);
						}
					}
				}
			}
			if (tutorialsToFire.Count != 0)
			{
				ShowTutorialAssistancePopup(tutorialsToFire[rnd.Next(tutorialsToFire.Count)]);
			}
		}

		/// <summary>
		/// The show is counted before removal is decided. INFINITY cases are never unregistered.
		/// </summary>
		void ShowTutorialAssistancePopup(TutorialAssistanceCase tac)
		{
			var count = tac.IncRepeatedCount();
			switch (tac.Template.repeatableType)
			{
				case TutorialAssistanceCaseTemplate.RepeatableType.PERSIST:
					SaveRepeatedCount(tac, count);
					// Persisted cases save the new count and then go through the same removal
					// check as per-session cases.
					goto case TutorialAssistanceCaseTemplate.RepeatableType.PER_SESSION;
				case TutorialAssistanceCaseTemplate.RepeatableType.PER_SESSION:
					// With repeatableCount 2, the first show makes the count 1 and the case stays.
					// The second show makes it 2, and the case is removed from all its trigger
					// lists.
					if (count >= tac.Template.repeatableCount)
					{
						UnRegisterTutorialAssistanceCaseTriggers(tac);
					}
					break;
			}
			IsShowingAssistancePopup = true;
			popupService.DisplayTutorialAssistancePoup(Localization.instance.Get(tac.ParentTemplate.identifier.ToString()), () => IsShowingAssistancePopup = false);
		}

		/// <summary>
		/// Persisted cases whose saved count has already reached their limit are never filed. All
		/// other cases start counting from zero.
		/// </summary>
		void RegisterTutorialAssistance(TutorialAssistanceTemplate parentTemplate)
		{
			foreach (var tutorialAssistanceCaseTemplate in parentTemplate.cases)
			{
				var count = 0;
				if (tutorialAssistanceCaseTemplate.repeatableType == TutorialAssistanceCaseTemplate.RepeatableType.PERSIST)
				{
					count = GetRepeatedCount(parentTemplate, tutorialAssistanceCaseTemplate);
					if (count >= tutorialAssistanceCaseTemplate.repeatableCount)
					{
						continue;
					}
				}
				RegisterTutorialAssistanceCaseTriggers(new TutorialAssistanceCase(parentTemplate, tutorialAssistanceCaseTemplate, count));
			}
		}

		void RegisterTutorialAssistanceCaseTriggers(TutorialAssistanceCase tac)
		{
			foreach (var trigger in tac.GetTriggers())
			{
				List<TutorialAssistanceCase> tacs;
				if (!tutorialsByTriggers.TryGetValue(trigger, out tacs))
				{
					tacs = new List<TutorialAssistanceCase>();
					tutorialsByTriggers.Add(trigger, tacs);
				}
				tacs.Add(tac);
			}
		}

		void UnRegisterTutorialAssistanceCaseTriggers(TutorialAssistanceCase tac)
		{
			foreach (var trigger in tac.GetTriggers())
			{
				List<TutorialAssistanceCase> tacs;
				if (tutorialsByTriggers.TryGetValue(trigger, out tacs))
				{
					// GetTriggers returns a set, so a case is filed once per trigger, and Remove
					// drops that single entry.
					tacs.Remove(tac);
				}
			}
		}

		int GetRepeatedCount(TutorialAssistanceTemplate ta, TutorialAssistanceCaseTemplate tac)
		{
			var setting = GetSettingKey(ta, tac);
			return GameData.GameContainer.Player.PlayerSettings.Get<int>(setting, 0);
		}

		void SaveRepeatedCount(TutorialAssistanceCase tac, int count)
		{
			var setting = GetSettingKey(tac);
			playerSettings.SetPlayerSetting(setting, count);
		}

		PlayerSettingKey GetSettingKey(TutorialAssistanceCase tac)
		{
			return GetSettingKey(tac.ParentTemplate, tac.Template);
		}

		/// <summary>
		/// Builds the name "identifier_UniqueId" and parses it into PlayerSettingKey, ignoring
		/// case. Enum.Parse throws ArgumentException when no member has that name, so each
		/// persisted case needs a matching key.
		/// </summary>
		PlayerSettingKey GetSettingKey(TutorialAssistanceTemplate ta, TutorialAssistanceCaseTemplate tac)
		{
			var setting = $"{ta.identifier}_{tac.UniqueId}";
			return (PlayerSettingKey)Enum.Parse(typeof(PlayerSettingKey), setting, true);
		}
	}
}
