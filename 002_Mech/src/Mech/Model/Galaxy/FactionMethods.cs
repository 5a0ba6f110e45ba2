/*
 * Adds extension helpers on Faction for a short display name, the opposing faction and an icon
 * sprite name. GetName and GetFactionIcon throw for any value other than the three listed members.
 * GetOther maps NONE and any unlisted value to NONE.
 */
using System;

namespace Mech.Model.Galaxy
{
    // ReSharper disable once InconsistentNaming
    internal static class FactionMethods
    {
        public static string GetName(this Faction faction)
        {
            switch (faction)
            {
                case Galaxy.Faction.NONE:
                    return "NONE";
                case Galaxy.Faction.FACTION_A:
                    return "A";
                case Galaxy.Faction.FACTION_B:
                    return "B";
                default:
                    throw new ArgumentOutOfRangeException("faction: " + faction);
            }
        }

        /// <summary>
        /// For example, FACTION_A gives FACTION_B. NONE has no opponent, so it maps to itself
        /// instead of throwing.
        /// </summary>
        public static Faction GetOther(this Faction faction)
        {
            switch (faction)
            {
                case Galaxy.Faction.FACTION_A:
                    return Faction.FACTION_B;
                case Galaxy.Faction.FACTION_B:
                    return Faction.FACTION_A;
                default:
                    return Faction.NONE;
            }
        }

        public static string GetFactionIcon(this Faction faction)
        {
            switch (faction)
            {
                case Faction.NONE:
                    // NONE has no icon and returns an empty string, not an error.
                    return string.Empty;
                case Faction.FACTION_A:
                    return "faction_icon_a";
                case Faction.FACTION_B:
                    return "faction_icon_b";
                default:
                    throw new ArgumentOutOfRangeException("faction: " + faction);
            }
        }
    }
}
