/*
 * Evaluates one tutorial-assistance rule. The ConditionType picks a number or a yes/no test, and
 * ValidateCondition compares that number with Val using Op. Some types pass only when the
 * context's fired trigger is the one GetTriggerType maps them to, and they read their number from
 * the trigger's Arg. Other types read live player, ship or UI state and ignore which trigger
 * fired.
 */
using System;
using Mech.Model.Player;
using Mech.UI.Views.GalacticWar;
using Mech.UI.Views.MainMenu.Shop;
using UnityEngine;

namespace Mech.TutorialAssistance.Template
{
	[System.Serializable]
	public class ConditionTemplate
	{
		public ConditionType Type;
		public ConditionOperator Op;
		public int Val;

		/// <summary>
		/// The condition holders call this to collect the trigger types a case must be filed under.
		/// </summary>
		public TriggerType GetTrigger()
		{
			return Type.GetTriggerType();
		}

		/// <summary>
		/// Trigger-gated types return false whenever a different trigger fired. Within one context,
		/// only conditions tied to that trigger, or conditions with no trigger, can pass. An
		/// unknown type throws ArgumentOutOfRangeException.
		/// </summary>
		public bool CheckCondition(ConditionContext ctx)
		{
			Player player = GameData.GameContainer.Player;
			var selectedShip = player.SelectedShip;
			// Start value for the MIN_* scans. With no ships or storages it stays int.MaxValue and
			// goes to ValidateCondition unchanged.
			int currentMin = int.MaxValue;
			switch (Type)
			{
				case ConditionType.BASE_ASSAULT_BATTLE:
				case ConditionType.BUILDING_MECH:
				case ConditionType.ASSEMBLED_MECH:
					return Type.GetTriggerType() == ctx.Trigger.TriggerType;
				case ConditionType.GOT_PILOT_WITH_RANK:
				case ConditionType.EQUIP_PILOT_WITH_RANK:
					// Arg is cast to a pilot template, and its Rarity as an int is raised by one,
					// so a Rarity of 0 is compared as 1.
					return Type.GetTriggerType() == ctx.Trigger.TriggerType && ValidateCondition((int)((Mech.StaticData.PilotTemplate)ctx.Trigger.Arg).Rarity + 1);
				case ConditionType.PARTS_STORAGE_SPACE_LEFT:
					var spaceLeft = player.GetMaxMechPartsStorageCapacity() - player.MechPartsStorage.Items.Count;
					return ValidateCondition(spaceLeft);
				case ConditionType.STORAGES_FREE_SPACE:
					return ValidateCondition(selectedShip.SpaceInGoldStorages);
				case ConditionType.POWER_REAMING:
					Debug.LogError("Power Left: " + ctx.Trigger.Arg);
					// On its own trigger the value comes from Arg; otherwise the ship is asked for
					// it directly.
					return ValidateCondition(Type.GetTriggerType() == ctx.Trigger.TriggerType ? (int)ctx.Trigger.Arg : selectedShip.PowerLeftForMechConstruction());
				case ConditionType.MEDALS_COUNT:
					return ValidateCondition(player.AllTokens);
				case ConditionType.LOSE_STREAK:
					return ValidateCondition(player.LoseStreak);
				case ConditionType.COMPLETED_ACHIEVEMENT_ID:
				case ConditionType.COLLECTORS_COUNT:
				case ConditionType.UPGRADED_SHIP_TO_LVL:
					// Arg is unboxed with (int), so these triggers must carry a boxed int.
					return Type.GetTriggerType() == ctx.Trigger.TriggerType && ValidateCondition((int)ctx.Trigger.Arg);
				case ConditionType.IN_PARTS_SHOP:
					ViewController ui = ctx.GuiService.TryGetViewController<PartsShopPanelUI2DController>();
					return ui != null && ui.IsEnabled;
				case ConditionType.IN_OPPONENT_MATCHING:
					ui = ctx.GuiService.TryGetViewController<OpponentMatchingUI2DController>();
					return ui != null && ui.IsEnabled;
				case ConditionType.RND_CHANCE_PER:
					// Next(100) yields 0 to 99. With Op L and Val 30, the check passes on 30 of
					// the 100 values, about a 30% chance.
					return ValidateCondition(ctx.Random.Next(100));
				case ConditionType.SELECTED_POWERUPS:
					var powerOpsCount = 0;
					foreach (var selectedPowerUp in selectedShip.SelectedPowerUps)
					{
						Mech.Model.Inventory.InventoryItem invItem;
						// Only selected power-ups that are in the inventory with a count above
						// zero are counted.
						if (player.PlayerInventory.Items.TryGetValue(selectedPowerUp, out invItem) && invItem.Count > 0)
						{
							powerOpsCount++;
						}
					}
					return ValidateCondition(powerOpsCount);
				case ConditionType.MECHS_COUNT:
					return ValidateCondition(player.SelectedShip.Mechs.Count);
				case ConditionType.MIN_WH_LVL:
					foreach (var ship in player.Ships)
					{
						currentMin = Math.Min(currentMin, ship.Warehouse.Template.Lvl);
					}
					return ValidateCondition(currentMin);
				case ConditionType.MIN_HANGAR_LVL:
					foreach (var ship in player.Ships)
					{
						currentMin = Math.Min(currentMin, ship.Hangar.Template.Lvl);
					}
					return ValidateCondition(currentMin);
				case ConditionType.MIN_CREW_Q_LVL:
					foreach (var ship in player.Ships)
					{
						currentMin = Math.Min(currentMin, ship.CrewQuarter.Template.Lvl);
					}
					return ValidateCondition(currentMin);
				case ConditionType.MIN_FUEL_G_LVL:
					foreach (var ship in player.Ships)
					{
						currentMin = Math.Min(currentMin, ship.FuelGenerator.Template.Lvl);
					}
					return ValidateCondition(currentMin);
				case ConditionType.MIN_STORAGE_LVL:
					foreach (var ship in player.Ships)
					{
						foreach (var storage in ship.GoldStorages.Values)
						{
							currentMin = Math.Min(currentMin, storage.Template.Lvl);
						}
					}
					return ValidateCondition(currentMin);
				default:
					throw new ArgumentOutOfRangeException(Type.ToString());
			}
		}

		/// <summary>
		/// Compares v with Val. With Op G_EQ and Val 3, a v of 3 passes and 2 fails. An unknown Op
		/// throws.
		/// </summary>
		bool ValidateCondition(int v)
		{
			switch (Op)
			{
				case ConditionOperator.EQ:
					return v == Val;
				case ConditionOperator.N_EQ:
					return v != Val;
				case ConditionOperator.L:
					return v < Val;
				case ConditionOperator.L_EQ:
					return v <= Val;
				case ConditionOperator.G:
					return v > Val;
				case ConditionOperator.G_EQ:
					return v >= Val;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
