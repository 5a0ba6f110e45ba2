/*
 * Extension methods that map mech part types and equip slots to localized strings for display; any
 * value without a case maps to LocalizedString.EMPTY.
 */
using Mech.UI.Localization;

namespace Mech.Model.MechParts
{
    public static class ItemTypeHelper
    {
        /// <summary>
        /// Gives one label per part type; there is no separate left or right arm type here.
        /// </summary>
        public static LocalizedString ToLocalizedString(this MechPartType it)
        {
            switch (it)
            {
                case MechPartType.PILOT:
                    return LocalizedString.PILOT;
                case MechPartType.LEGS:
                    return LocalizedString.LEGS;
                case MechPartType.ARM:
                    return LocalizedString.ARM;
                case MechPartType.TORSO:
                    return LocalizedString.TORSO;
                default:
                    return LocalizedString.EMPTY;
            }
        }
    }

    /// <summary>
    /// Maps equip slots to inventory category labels rather than to the per-type names above.
    /// </summary>
    public static class ItemsEquipSlotHelper
    {
        public static LocalizedString ToInventoryTypeLocalizedString(this MechPartsEquipSlot equipSlot)
        {
            switch (equipSlot)
            {
                case MechPartsEquipSlot.PILOT:
                    return LocalizedString.INVENTORYTYPE_PILOTS;
                case MechPartsEquipSlot.TORSO:
                    return LocalizedString.INVENTORYTYPE_TORSOS;
                // Both arm slots share one inventory category, so left and right arms produce the
                // same label.
                case MechPartsEquipSlot.LEFT_ARM:
                    return LocalizedString.INVENTORYTYPE_ARMS;
                case MechPartsEquipSlot.RIGHT_ARM:
                    return LocalizedString.INVENTORYTYPE_ARMS;
                case MechPartsEquipSlot.LEGS:
                    return LocalizedString.INVENTORYTYPE_LEGS;
                default:
                    return LocalizedString.EMPTY;
            }
        }
    }
}
