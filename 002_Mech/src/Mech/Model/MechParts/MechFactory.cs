/*
 * Builds Mech objects from three sources: NPC templates, opponent packets, and full player
 * packets, the last yielding a PlayerMech. Each path creates the mech, then its MechStats, then
 * equips the parts, then starts loading its 3D model. Stats must exist before equipping because
 * equipping ends and applies stat modifiers on them. Equip failures during construction are logged
 * and leave the slot as it was. The public EquipItem path also raises a MechEquipChanged event,
 * which the construction paths never do.
 */
using System;
using System.Collections.Generic;
using Mech.Battle;
using Mech.MechGenerator;
using Mech.Stats.Container;
using Mech.StaticData;

namespace Mech.Model.MechParts
{
    using Toolbox.DependencyInjection;
    using UnityEngine;
    using Network.Packets;
    using Stats.Modifiers;

    public class MechFactory
    {
        [Inject]
        private MechPartFactory _mechPartFactory;
        [Inject]
        private StatsFactory statsFactory;
        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private Mech3DFactory mech3DFactory;

        public Mech CreateMech(NpcMechTemplate template, int slot)
        {
            Mech mech = new Mech(slot, template.Name);
            // Created before any part is equipped, since EquipItemInternal calls into MechStats.
            mech.MechStats = statsFactory.CreateMechStats(mech);
            EquipItemToMech(template.Pilot, MechPartsEquipSlot.PILOT, mech);
            EquipItemToMech(template.LeftArm, MechPartsEquipSlot.LEFT_ARM, mech);
            EquipItemToMech(template.RightArm, MechPartsEquipSlot.RIGHT_ARM, mech);
            EquipItemToMech(template.Torso, MechPartsEquipSlot.TORSO, mech);
            EquipItemToMech(template.Legs, MechPartsEquipSlot.LEGS, mech);

            // Started after equipping, so the 3D factory receives a mech that already holds its
            // parts.
            Attach3DMech(mech);
            return mech;
        }

        public Mech CreateMech(OpponentMechInfoPacket mechInfoPacket)
        {
            Mech mech = new Mech(mechInfoPacket.slot, mechInfoPacket.name);
            // The opponent variant passes its packet to the stats factory as well.
            mech.MechStats = statsFactory.CreateMechStats(mech, mechInfoPacket);
            EquipMech(mech, mechInfoPacket.equippedItems);

            Attach3DMech(mech);
            return mech;
        }

        public PlayerMech CreateMech(FullMechInfoPacket mechInfoPacket, Action<PlayerMech> OnMechFullyLoaded = null)
        {
            PlayerMech playerMech = new PlayerMech(mechInfoPacket.mechOid, mechInfoPacket.shipOid, mechInfoPacket.slot, mechInfoPacket.name);
            playerMech.MechStats = statsFactory.CreateMechStats(playerMech);
            EquipMech(playerMech, mechInfoPacket.equippedItems);

            // Adapts the caller's typed callback; without one, loading still proceeds and nothing
            // else is notified.
            Attach3DMech(playerMech, () =>
            {
                if (OnMechFullyLoaded != null)
                {
                    OnMechFullyLoaded(playerMech);
                }
            });
            return playerMech;
        }

        private void Attach3DMech(Mech mech, Action OnMechFullyLoaded = null)
        {
            // The status is stored as soon as loading starts. When the model arrives it is hidden
            // first, then assigned through the Mech3D setter, which fires queued OnMech3DLoaded
            // handlers, and only then is the factory-level callback run.
            mech.Mech3DLoadingStatus = mech3DFactory.CreateMech3D(mech, (mech3D) =>
            {
                mech3D.SetActive(false);
                mech.Mech3D = mech3D;
                if (OnMechFullyLoaded != null)
                {
                    OnMechFullyLoaded();
                }
            });
        }

        private void EquipMech(Mech mech, IEnumerable<EquippedMechPartInfoPacket> equippedItems)
        {
            // Each packet carries its own slot. If two packets target one slot, the later part
            // replaces the earlier, whose modifiers are ended.
            foreach (var itemInfo in equippedItems)
            {
                this.EquipItemToMech(itemInfo, mech);
            }
        }

        private void EquipItemToMech(MechPartInfo itemInfo, MechPartsEquipSlot equipEquipSlot, Mech mech)
        {
            // Part creation sits outside the try, so its exceptions propagate; only failures while
            // equipping are caught.
            var item = _mechPartFactory.CreateItem(itemInfo);
            try
            {
                EquipItemInternal(equipEquipSlot, mech, item);
            }
            catch (Exception e)
            {
                // A part whose type does not match its slot fails its cast inside
                // EquipItemInternal before any assignment, so the slot keeps its previous value.
                Debug.LogWarning(string.Format("Failed to equip item to mech for itemid: {0} SlotToEnhance: {1} error: {2}", itemInfo.ItemId, equipEquipSlot, e));
            }
        }

        private void EquipItemToMech(EquippedMechPartInfoPacket equippedItemInfoPacket, Mech mech)
        {
            var item = _mechPartFactory.CreateItem(equippedItemInfoPacket);
            try
            {
                EquipItemInternal(equippedItemInfoPacket.equipSlot, mech, item);
            }
            catch (Exception e)
            {
                Debug.LogWarning(string.Format("Failed to equip item to mech for itemid: {0} SlotToEnhance: {1} error: {2}", equippedItemInfoPacket.itemId, equippedItemInfoPacket.equipSlot, e));
            }
        }

        public void EquipItem(MechPartsEquipSlot mechPartsEquipSlot, Mech playerMech, MechPart item)
        {
            EquipItemInternal(mechPartsEquipSlot, playerMech, item);
            // Raised after the slot and stats have been updated. It is also raised when
            // EquipItemInternal bailed out on an unhandled slot.
            ged.MechEquipChanged(playerMech, item, mechPartsEquipSlot);
        }

        private void EquipItemInternal(MechPartsEquipSlot mechPartsEquipSlot, Mech playerMech, MechPart item)
        {
            MechPart oldItem;
            // Each cast throws InvalidCastException when the part type does not fit the slot, and
            // it does so before the slot or stats change.
            switch (mechPartsEquipSlot)
            {
                case MechPartsEquipSlot.LEGS:
                    oldItem = playerMech.Legs;
                    playerMech.Legs = (LegsMechPart)item;
                    break;
                case MechPartsEquipSlot.LEFT_ARM:
                    oldItem = playerMech.LeftArm;
                    playerMech.LeftArm = (ArmMechPart)item;
                    break;
                case MechPartsEquipSlot.RIGHT_ARM:
                    oldItem = playerMech.RightArm;
                    playerMech.RightArm = (ArmMechPart)item;
                    break;
                case MechPartsEquipSlot.TORSO:
                    oldItem = playerMech.Torso;
                    playerMech.Torso = (TorsoMechPart)item;
                    break;
                case MechPartsEquipSlot.PILOT:
                    oldItem = playerMech.Pilot;
                    playerMech.Pilot = (Pilot)item;
                    break;
                default:
                    // Leaves the mech untouched; no modifiers are ended or applied.
                    Debug.LogError("Received invalid equippable item with unhandled SlotToEnhance: " + mechPartsEquipSlot);
                    return;

            }
            if (oldItem != null)
            {
                // The replaced part's modifiers are removed; on the first equip of a slot the old
                // value is null and this is skipped.
                playerMech.MechStats.EndStatModifiers(oldItem);
            }
            if (item.PassiveSkillTemplate != null)
            {
                // Only the passive skill's modifiers are applied here. A part without a passive
                // skill changes no stats at this point.
                playerMech.MechStats.ApplyStatModifiers(item, item.PassiveSkillTemplate.StatModifiers);
            }
        }
    }
}
