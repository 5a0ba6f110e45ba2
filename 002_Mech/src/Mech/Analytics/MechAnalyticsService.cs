/*
 * Fans each analytics event out to a list of loggers that implement the same AnalyticsService
 * interface this class implements, so callers hold one object while any number of back ends
 * receive the event. Initialize has to run first: until it does the list is empty and every Log
 * method returns without doing anything. Each Log method walks the list in insertion order and
 * passes its arguments through unchanged, with no checks, defaults or conversion. The menu
 * tracking service in this program sends its menu-change and exit events through here.
 */
using Mech.Model.MechParts;
using Mech.Battle;
using Mech.Network;
using Mech.Purchase;
using Mech.StaticData;
using Mech.UI.Views.Leaderboard;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Unity;
using UnityEngine;
using BattleType = Mech.Battle.BattleType;
using System.Collections.Generic;

namespace Mech.Analytics
{
    public class MechAnalyticsService : InitializeDependency, AnalyticsService
    {
        /// <summary>
        /// Filled only by Initialize; because each Log method iterates it with foreach, an
        /// exception thrown by one logger propagates to the caller and the loggers after it in the
        /// list do not receive that event.
        /// </summary>
        private readonly List<AnalyticsService> analyticsLoggers = new List<AnalyticsService>();

        /// <summary>
        /// Adds a single GameAnalyticsService to the list. Nothing stops a second call, so calling
        /// Initialize twice leaves two loggers and every event is then forwarded twice.
        /// </summary>
        public void Initialize()
        {
            var gameAnalyticsService = new GameAnalyticsService();
            gameAnalyticsService.Initialize();
            analyticsLoggers.Add(new GameAnalyticsService());
        }

        /// <summary>
        /// Receives Unity's RuntimePlatform enum rather than a platform name string and forwards it
        /// unchanged to every logger.
        /// </summary>
        public void LogStartPlaySession(RuntimePlatform platformType)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogStartPlaySession(platformType);
            }
        }

        /// <summary>
        /// Sends a tutorial name with its state given as a string; LogTutorial further down carries
        /// the state as an integer id instead, and the loggers receive the two as separate events.
        /// </summary>
        public void LogTutorialState(string tutorialName, string tutorailState)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogTutorialState(tutorialName, tutorailState);
            }
        }

        public void LogUpgrade(BuildingType buildingType, int level)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogUpgrade(buildingType, level);
            }
        }

        /// <summary>
        /// The float param is passed through without rounding or interpretation, whatever the
        /// CollectType is.
        /// </summary>
        public void LogCollection(CollectType collectType, float param)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogCollection(collectType, param);
            }
        }

        public void LogEnhanceItem(MechPartsEquipSlot equipEquipSlot, Rarity rarity, int newLevel)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogEnhanceItem(equipEquipSlot, rarity, newLevel);
            }
        }

        /// <summary>
        /// levelDifference is passed on with its sign untouched; LogBattleResult takes the same
        /// kind of value alongside the outcome.
        /// </summary>
        public void LogEncounteredBattle(BattleType battleType, int levelDifference)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogEncounteredBattle(battleType, levelDifference);
            }
        }

        public void LogBattleResult(BattleType battleType, BattleResult battleResult, int levelDifference)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogBattleResult(battleType, battleResult, levelDifference);
            }
        }

        public void LogShuffle(int cost)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogShuffle(cost);
            }
        }

        public void LogEngage()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogEngage();
            }
        }

        /// <summary>
        /// MenuAnalyticsService calls this with the previously logged view path, which is null on
        /// its first call, the newly enabled view path, and the elapsed seconds as a float; all
        /// three reach the loggers unchanged, null included.
        /// </summary>
        public void LogMenuChange(string sourceMenu, string destinationMenu, float durationOnSourceMenu)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogMenuChange(sourceMenu, destinationMenu, durationOnSourceMenu);
            }
        }

        public void LogResearch(string researchName, int researchLevel)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogResearch(researchName, researchLevel);
            }
        }

        /// <summary>
        /// Carries the building type, its level and the diamond count as three separate values,
        /// where LogUpgrade takes only the type and level.
        /// </summary>
        public void LogSpeedup(BuildingType upgradeType, int buildingLevel, int diamondsSpent)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogSpeedup(upgradeType, buildingLevel, diamondsSpent);
            }
        }

        public void LogBuyShip()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogBuyShip();
            }
        }

        public void LogLogoutAccount()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogLogoutAccount();
            }
        }

        public void LogInviteAlly()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogInviteAlly();
            }
        }

        public void LogAcceptedPendingFriendRequest()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogAcceptedPendingFriendRequest();
            }
        }

        public void LogDenyPendingFriendRequest()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogDenyPendingFriendRequest();
            }
        }

        /// <summary>
        /// differenceAgainstEnemy is a float here and in LogLandOnPlanet, while the battle events
        /// take an int level difference.
        /// </summary>
        public void LogViewPlanet(float differenceAgainstEnemy)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogViewPlanet(differenceAgainstEnemy);
            }
        }

        public void LogLandOnPlanet(float differenceAgainstEnemy)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogLandOnPlanet(differenceAgainstEnemy);
            }
        }

        /// <summary>
        /// Both parameters have the type LeaderboardType, so swapping them still compiles; the
        /// first is forwarded as the source and the second as the leaderboard type.
        /// </summary>
        public void LogViewLeaderBoard(LeaderboardType viewLeaderboardSource, LeaderboardType leaderboardType)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogViewLeaderBoard(viewLeaderboardSource, leaderboardType);
            }
        }

        public void LogUseActiveSkill(string activeSkillName, int turn)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogUseActiveSkill(activeSkillName, turn);
            }
        }

        public void LogShopReward(GachaType gachaType, Rarity rewardRarity)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogShopReward(gachaType, rewardRarity);
            }
        }

        /// <summary>
        /// requestAmount is forwarded as an int with the gacha type; LogShopReward is a separate
        /// event that carries a Rarity instead.
        /// </summary>
        public void LogRequestShopPurchase(GachaType gachaType, int requestAmount)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogRequestShopPurchase(gachaType, requestAmount);
            }
        }

        public void LogViewBulletin()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogViewBulletin();
            }
        }

        public void LogViewBattleLog()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogViewBattleLog();
            }
        }

        public void LogEnhanceColor()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogEnhanceColor();
            }
        }

        /// <summary>
        /// A separate event from LogViewDiamondPurchaseWindow near the end of the class; calling
        /// one does not log the other.
        /// </summary>
        public void LogViewPurchaseDiamonds(string sourceMenuName)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogViewPurchaseDiamonds(sourceMenuName);
            }
        }

        /// <summary>
        /// Nothing here pairs this with LogCompletePatch; each call is forwarded on its own and no
        /// patch state is kept between them.
        /// </summary>
        public void LogStartPatch(PatchType partialUpdate)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogStartPatch(partialUpdate);
            }
        }

        public void LogCompletePatch()
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogCompletePatch();
            }
        }

        public void LogLoginWithAccount(AuthResponse authResponse)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogLoginWithAccount(authResponse);
            }
        }

        /// <summary>
        /// hasReferral is the only detail sent with a new account.
        /// </summary>
        public void LogCreateNewAccount(bool hasReferral)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogCreateNewAccount(hasReferral);
            }
        }

        public void LogTutorial(string tutorialName, int stateId)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogTutorial(tutorialName, stateId);
            }
        }

        /// <summary>
        /// PurchaseDiamondsState here and MobileStoreTransactionState in LogPurchaseStageInfo are
        /// forwarded by separate methods; this service does not map one to the other.
        /// </summary>
        public void LogPurchaseDiamonds(PurchaseDiamondsState purchaseDiamondsState)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogPurchaseDiamonds(purchaseDiamondsState);
            }
        }

        public void LogExitShipInfo(int shipIndex, int shipLevel, int creditAmount)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogExitShipInfo(shipIndex, shipLevel, creditAmount);
            }
        }

        public void LogExitFuelInfo(int shipIndex, int fuelLevel, int fuelAmount)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogExitFuelInfo(shipIndex, fuelLevel, fuelAmount);
            }
        }

        /// <summary>
        /// MenuAnalyticsService calls this on application quit with its current view path, which is
        /// still null when no listed view has been enabled yet.
        /// </summary>
        public void LogExitMenuInfo(string menuName)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogExitMenuInfo(menuName);
            }
        }

        public void LogPurchaseStageInfo(MobileStoreTransactionState transactionState)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogPurchaseStageInfo(transactionState);
            }
        }

        /// <summary>
        /// The price arrives as a string and is forwarded without parsing, so its format is
        /// whatever the caller supplies.
        /// </summary>
        public void LogPremiumCurrencyPurchase(string productIdentifier, string currencyCode, string price)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogPremiumCurrencyPurchase(productIdentifier, currencyCode, price);
            }
        }

        public void LogClientUpdate(BuildType buildType, NetworkPlatform networkPlatform, int clientVersion)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogClientUpdate(buildType, networkPlatform, clientVersion);
            }
        }

        public void LogCompletedAchievement(string achievementName)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogCompletedAchievement(achievementName);
            }
        }

        /// <summary>
        /// Token counts are forwarded as given; zero or negative amounts are not filtered out here
        /// or in LogCollectFriendshipTokens.
        /// </summary>
        public void LogCollectSmallTokens(int tokenAmount)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogCollectSmallTokens(tokenAmount);
            }
        }

        public void LogCollectFriendshipTokens(int friendshipTokenAmount)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogCollectFriendshipTokens(friendshipTokenAmount);
            }
        }

        public void LogViewDiamondPurchaseWindow(string sourceOfWindow)
        {
            foreach (var analyticsService in analyticsLoggers)
            {
                analyticsService.LogViewDiamondPurchaseWindow(sourceOfWindow);
            }
        }
    }
}
