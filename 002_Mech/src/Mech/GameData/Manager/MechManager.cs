/*
 * Keeps the player's mechs and mech-part storage in step with mech packets. Full mech info puts a
 * newly built mech into its ship's slot. Assembling or disassembling moves the mech's five parts
 * (pilot, torso, both arms, legs) out of or back into MechPartsStorage and raises inventory and
 * mech events, while a failed result shows an error popup. A part switch checks the mech, the
 * storage item and the equipped item, then swaps the two items and raises events.
 */
using System.Collections.Generic;
using Mech.Network.Packets;
using Mech.Model.MechParts;
using Mech.UI.Popup;
using Toolbox.Network;
using Mech.Model.Ship;
using Mech.Model.Player;
using Toolbox.Network.Packets;
using Mech.StaticData;
using Toolbox.DependencyInjection;
using Mech.Facebook;
using Mech.SocialPlatforms.Facebook.OpenGraph;
using UnityEngine;

namespace Mech.GameData.Manager {
    public class MechManager  {
        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private MechFactory mechFactory;
        [Inject]
        private MechPopupService popupService;

		[PacketListener]
		private void OnFullMechInfoPacket(FullMechInfoPacket packet) {
			PlayerMech mech = mechFactory.CreateMech (packet);
			Dictionary<int, PlayerMech> mechs = GameContainer.Player.GetShip (packet.shipOid).Mechs;
			// Writing by slot replaces any mech already held in that slot, and no event is raised
			// here.
			mechs [packet.slot] = mech;
		}
		
		[PacketListener]
		private void On_SM_ASSEMBLE_MECH(SM_ASSEMBLE_MECH packet) {
			switch (packet.result) {
			case BuildResult.SUCCESS: {
					PlayerMech mech = GameContainer.Player.GetMech(packet.mechOid);
					OnMechAssembled(mech);
					break;
				}
				default: popupService.DisplayErrorPopupController("Error while assembling a mech " + packet.result);
				break;
			}
		}
		
		[PacketListener]
		private void On_SM_DISASSEMBLE_MECH(SM_DISASSEMBLE_MECH packet) {
			switch (packet.result) {
			case BuildResult.SUCCESS: {
					PlayerMech mech = GameContainer.Player.GetMech(packet.mechOid);
					OnMechDisAssembled(mech);
					break;
				}
				default: popupService.DisplayErrorPopupController("Error while disassembling a mech " + packet.result);
				break;
			}
		}
		
		[PacketListener]
		private void OnMechPartSwitchInfo(MechPartSwitchInfo packet) {
			PlayerMech mech = GameContainer.Player.GetMech(packet.mechOid);
			// Each of the three checks logs and returns before anything is changed, so the swap
			// happens only when all of them pass.
			if (mech == null){
                Debug.LogError("Server send MechPartSwitchInfo with mechOid=" + packet.mechOid + " but current player has no such mech");
				return;
			}

			if (!GameContainer.Player.MechPartsStorage.Items.ContainsKey(packet.inventoryItemOid)) {
                Debug.LogError("Server send MechPartSwitchInfo with inventoryItemOid=" + packet.inventoryItemOid + " but player has no such itemStatsCalculator in MechPartsStorage");
				return;
			}

			MechPart removingItem = mech.GetItem(packet.mechItemOid);
			if (removingItem == null) {
                Debug.LogError("Server send MechPartSwitchInfo with mechOid=" + packet.mechOid + " and mech mechItemOid=" + packet.mechItemOid + " but this mech has no such item");
				return;
			}

			// The incoming part is read before it is removed from storage.
			MechPart introducedInvItem = GameContainer.Player.MechPartsStorage.Items[packet.inventoryItemOid];
			GameContainer.Player.MechPartsStorage.Items.Remove(packet.inventoryItemOid);
			// The part taken off the mech goes into storage under its own UniqueId.
			GameContainer.Player.MechPartsStorage.Items[removingItem.UniqueId] = removingItem;
			mechFactory.EquipItem(packet.equipSlot, mech, introducedInvItem);
			// Events are raised only after storage and the mech are both updated: removed item,
			// added item, then the changed mech.
			ged.InventoryItemRemoved(packet.inventoryItemOid);
			ged.InventoryItemAdded(removingItem, true);
			ged.MechChanged(mech);
		}

		[PacketListener]
		private void OnMechsOrderUpdate(MechsOrderUpdate packet) {

		}

		private void OnMechDisAssembled(PlayerMech mech) {
			AddMechItemsToInventory (mech);
            // The parts are returned to storage first, while the mech still holds them, and only
            // then is the mech removed from its ship.
            GameContainer.Player.GetShip(mech.ShipUniqueId).RemoveMech(mech.MechUniqueId);
			ged.MechDisassembled (mech);
		}

		private void OnMechAssembled(PlayerMech mech) {
			// Assembling removes the parts from storage but adds nothing to the ship; the mech is
			// expected to be reachable through GetMech already.
			RemoveMechItemsFromInventory (mech);
			ged.MechAssembled (mech);
		}

		private void AddMechItemsToInventory(PlayerMech mech) {
			AddToInventory (mech.Pilot, mech.Torso, mech.LeftArm, mech.RightArm, mech.Legs);
		}

		private void RemoveMechItemsFromInventory(PlayerMech mech) {
			RemoveFromInventory (mech.Pilot, mech.Torso, mech.LeftArm, mech.RightArm, mech.Legs);
		}

		private void AddToInventory(params MechPart[] items) {
			foreach (MechPart item in items) {
				// Assigning by UniqueId overwrites an existing entry with the same id; one
				// InventoryItemAdded event is raised per part.
				GameContainer.Player.MechPartsStorage.Items [item.UniqueId] = item;
				ged.InventoryItemAdded (item, true);
			}
		}

		private void RemoveFromInventory(params MechPart[] items) {
			foreach (MechPart item in items) {
				// Removing an id that is not stored does nothing, but InventoryItemRemoved is
				// still raised for it.
				GameContainer.Player.MechPartsStorage.Items.Remove(item.UniqueId);
				ged.InventoryItemRemoved(item.UniqueId);
			}
		}
    }
}
