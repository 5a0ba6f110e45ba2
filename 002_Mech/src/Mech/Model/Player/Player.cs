/*
 * Client-side model of the player: currencies, ranking, streaks, owned ships with their mechs,
 * stored parts, settings and other sub-models. Helpers search the ships and their mechs linearly
 * to find a ship, mech or part by unique id. Other helpers total capacity, building counts and
 * ship levels across all ships. The selected ship is cached when SelectedShipIndex is set.
 * Tutorial progress is read from PlayerSettings, one setting per TutorialKey, and Facebook UI
 * visibility depends on the configured network platform and the stored user info.
 */
using System;
using System.Collections.Generic;
using Toolbox.Network;
using Mech.Network;
using Mech.GameData;
using Mech.Model.Allies;
using Mech.Model.Player.Settings;
using Mech.Facebook;
using Mech.Model.Inventory;
using Mech.Model.Mailbox;
using Mech.Model.MechParts;
using Mech.Model.Achievements;
using Mech.Model.Ship;
using Mech.StaticData;
using Mech.Tutorial.Template;
using Assets.Scripts.Mech.Model.Galaxy;

namespace Mech.Model.Player
{
    public class Player
    {
        #region Fields
        public long PlayerOid;
        public String PlayerName;
        public FacebookUserInfo FacebookUserInfo;
        public int SmallTokens;
        public int LargeTokens;
        public int RareTokens;
        public int UltraTokens;
        public int Diamonds;
        public int RankingPoints;
        public int Rank;

        public int WinStreak;
        public int LoseStreak;

        public int ConsecutiveLogins;
        public readonly PlayerInventory PlayerInventory = new PlayerInventory();
        public readonly MechPartsStorage MechPartsStorage = new MechPartsStorage();
        public readonly List<Ship.Ship> Ships = new List<Ship.Ship>();
        /// <summary>
        /// This stays in step with selectedShip only through the SelectedShipIndex setter; neither
        /// field is updated when Ships changes.
        /// </summary>
        private int selectedShipIndex;
        private Ship.Ship selectedShip;
        public readonly PlayerAllies PlayerAllies = new PlayerAllies();
        public readonly PlayerAchievements PlayerAchievements = new PlayerAchievements();
        public PlayerSettings PlayerSettings = new PlayerSettings();
        public MailBox MailBox = new MailBox();
        public GalacticWar GalacticWar;
        public int FriendPoints;
        public int ReferralsCount;

        public long LastBuildingCheckTime;
        public bool JoinGalacticWarRequested;
        #endregion

        #region UI Related
        public bool DisplayFacebookElements
        {
            get
            {
                // True only when the platform supports Facebook and user info exists and reports a
                // connection. The null check keeps the last test from throwing.
                return NetworkPlatformHelper.SupportsFacebook(GameContainer.Config.NetworkPlatform)
                       && FacebookUserInfo != null && FacebookUserInfo.IsConnectedToFacebook;
            }
        }
        #endregion        

        #region Helper Functions
        /// <summary>
        /// Counts every token kind equally, whatever its tier.
        /// </summary>
        public int AllTokens { get {
                return SmallTokens + LargeTokens + RareTokens + UltraTokens;
        } }

        public int SelectedShipIndex
        {
            get { return selectedShipIndex; }
            // The index must be within Ships. Otherwise the list indexer throws after
            // selectedShipIndex has already been overwritten.
            set
            {
                selectedShipIndex = value;
                selectedShip = Ships[selectedShipIndex];
            }
        }

        public Ship.Ship SelectedShip
        {
            get { return selectedShip; }
        }

        /// <summary>
        /// Linear search by ship unique id; returns null when no ship matches.
        /// </summary>
        public Ship.Ship GetShip(long shipOid)
        {
            foreach (var shipParts in Ships)
            {
                if (shipParts.ShipUniqueId == shipOid)
                {
                    return shipParts;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the position in Ships of the matching ship, or -1; any result other than -1 can
        /// be passed to SelectedShipIndex.
        /// </summary>
        public int GetShipIndex(long shipOid)
        {
            int index = 0;
            foreach (var shipParts in Ships)
            {
                if(shipParts.ShipUniqueId == shipOid)
                {
                    return index;
                }
                ++index;
            }
            return -1;
        }

        /// <summary>
        /// Searches every mech of every ship; returns null when none matches.
        /// </summary>
        public PlayerMech GetMech(long mechOid)
        {
            foreach (var shipParts in Ships)
            {
                foreach (var mech in shipParts.Mechs.Values)
                {
                    if (mech.MechUniqueId == mechOid)
                    {
                        return mech;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks storage first, then each mech's five slots in the order torso, pilot, left arm,
        /// right arm, legs. Every slot must be non-null, since UniqueId is read on each one without
        /// a check.
        /// </summary>
        internal MechPart GetMechPart(long itemOid)
        {
            if(MechPartsStorage.Items.ContainsKey(itemOid))
            {
                return MechPartsStorage.Items[itemOid];
            }
            foreach (var shipParts in Ships)
            {
                foreach (var mech in shipParts.Mechs.Values)
                {
                    if (mech.Torso.UniqueId == itemOid)
                    {
                        return mech.Torso;
                    }
                    if (mech.Pilot.UniqueId == itemOid)
                    {
                        return mech.Pilot;
                    }
                    if (mech.LeftArm.UniqueId == itemOid)
                    {
                        return mech.LeftArm;
                    }
                    if (mech.RightArm.UniqueId == itemOid)
                    {
                        return mech.RightArm;
                    }
                    if (mech.Legs.UniqueId == itemOid)
                    {
                        return mech.Legs;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null both for a part in storage and for one not found anywhere, so null alone
        /// does not tell the two apart.
        /// </summary>
        public PlayerMech GetMechForPart(MechPart item)
        {
            long itemOid = item.UniqueId;
            if(MechPartsStorage.Items.ContainsKey(itemOid))
            {
                return null;
            }
            foreach (var shipParts in Ships)
            {
                foreach (var mech in shipParts.Mechs.Values)
                {
                    if (mech.Torso.UniqueId == itemOid)
                    {
                        return mech;
                    }
                    if (mech.Pilot.UniqueId == itemOid)
                    {
                        return mech;
                    }
                    if (mech.LeftArm.UniqueId == itemOid)
                    {
                        return mech;
                    }
                    if (mech.RightArm.UniqueId == itemOid)
                    {
                        return mech;
                    }
                    if (mech.Legs.UniqueId == itemOid)
                    {
                        return mech;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Base capacity plus each ship's warehouse bonus, so every ship must have a Warehouse with
        /// a Template. With a base of 50 and two ships adding 10 each, the result is 70.
        /// </summary>
        public int GetMaxMechPartsStorageCapacity()
        {
            int capacity = MechPartsStorage.BaseCapacity;
            foreach (var ship in Ships)
            {
                capacity += ship.Warehouse.Template.AddInvCapacity;
            }
            return capacity;
        }

        /// <summary>
        /// Null entries in Ships are skipped here and in NewBuiltNotifications, unlike in the other
        /// helpers.
        /// </summary>
        public int BuildingsInProgress
        {
            get
            {
                int count = 0;
                foreach(var ship in Ships)
                {
                    if(ship != null)
                    {
                        count += ship.BuildingsInProgress;
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Sums each ship's BuiltAfterTime for the stored LastBuildingCheckTime.
        /// </summary>
        public int NewBuiltNotifications
        {
            get
            {
                int count = 0;
                foreach (var ship in Ships)
                {
                    if (ship != null)
                    {
                        count += ship.BuiltAfterTime(LastBuildingCheckTime);
                    }
                }
                return count;
            }
        }
        #endregion

        #region Tutorials
        /// <summary>
        /// Walks TutorialKey values in enum order and returns the first whose stored step is not
        /// -1. A missing setting reads as 0, so a tutorial that was never stored counts as active,
        /// and only an explicit -1 passes over a key. With tutorials disabled, UNDEFINED is
        /// returned at once.
        /// </summary>
        public TutorialKey GetActiveTutorial()
        {
            if (GameContainer.Config.TutorialEnabled)
            {
                foreach(TutorialKey tutorialKey in Enum.GetValues(typeof(TutorialKey)))
                {
                    if(tutorialKey == TutorialKey.UNDEFINED)
                    {
                        continue;
                    }
                    // The stored value must be a boxed int, or the cast in PlayerSettings.Get
                    // throws.
                    int step = PlayerSettings.Get(tutorialKey.GetSettingKey(), 0);
                    if (-1 != step)
                    {
                        return tutorialKey;
                    }
                }
            }
            return TutorialKey.UNDEFINED;
        }

        public int GetActiveTutorialStep()
        {
            TutorialKey tutorialKey = GetActiveTutorial();
            return GetTutorialStep(tutorialKey);
        }

        /// <summary>
        /// Returns -1 for UNDEFINED, the same value GetActiveTutorial treats as not active.
        /// </summary>
        public int GetTutorialStep(TutorialKey key)
        {
            if(key == TutorialKey.UNDEFINED)
            {
                return -1;
            }
            return PlayerSettings.Get(key.GetSettingKey(), 0);
        }
        #endregion

        #region Ship helpers

        /// <summary>
        /// Returns 0 when there are no ships.
        /// </summary>
        public int GetMaxShipLevel()
        {
            int maxLevel = 0;
            foreach(var ship in Ships)
            {
                maxLevel = Math.Max(maxLevel, ship.Template.Lvl);
            }
            return maxLevel;
        }

        public int GetMinShipLevel()
        {
            // Seeded with int.MaxValue only when ships exist, so an empty list yields 0 rather
            // than int.MaxValue.
            int minLevel = Ships.Count > 0 ? int.MaxValue : 0;
            foreach(var ship in Ships)
            {
                minLevel = Math.Min(minLevel, ship.Template.Lvl);
            }
            return minLevel;
        }
        #endregion
    }
}
