/*
 * Four part templates built in code with fixed ids 1000001 to 1000004 instead of being loaded from
 * static data: one for each arm side, one for the torso and one for the legs.
 */
using Mech.StaticData;

namespace Mech.Model.MechParts
{
    public static class StaticMechPartTemplates
    {
        /// <summary>
        /// These are public, non-readonly static fields, so each is a single shared instance and
        /// any change to it is seen wherever it is used.
        /// </summary>
        public static ArmMechPartTemplate EMPTY_LEFT_ARM_TEMPLATE = new ArmMechPartTemplate
        {
            ItemId = 1000001,
            AttackAnimation = "Rocket_Atk",
            Name = "MI-01-EMPTY"
        };

        public static ArmMechPartTemplate EMPTY_RIGHT_ARM_TEMPLATE = new ArmMechPartTemplate
        {
            ItemId = 1000002,
            AttackAnimation = "Sniper_Atk",
            Name = "LO-08-EMPTY"
        };

        public static TorsoMechPartTemplate EMPTY_TORSO_TEMPLATE = new TorsoMechPartTemplate
        {
            ItemId = 1000003,
            Name = "LRT-08-EMPTY"
        };

        public static LegsMechPartTemplate EMPLTY_LEGS_TEMPLATE = new LegsMechPartTemplate
        {
            ItemId = 1000004,
            Name = "QD-02-EMPTY"
        };
    }
}
