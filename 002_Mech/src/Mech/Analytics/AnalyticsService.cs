/*
 * Declares one method per analytics event, most taking the values that describe it, such as a
 * building type and level, a battle type with a level difference, or a transaction state. Every
 * method returns void, so a caller learns nothing back from a report and never waits on one. Three
 * of the parameter types are enums whose members are logged by name.
 */
using Mech.Battle;
using Mech.Model.MechParts;
using Mech.Network;
using Mech.Purchase;
using Mech.StaticData;
using Mech.UI.Views.Leaderboard;
using UnityEngine;

namespace Mech.Analytics
{
	/// <summary>
	/// The analytics events the game reports. MechAnalyticsService passes each one on to every
	/// logger it holds; AnalyticsServiceAdapter is the no-op base of the loggers.
	/// </summary>
	public interface AnalyticsService
	{
		void LogStartPlaySession (RuntimePlatform platformType);

		void LogTutorialState (string tutorialName, string tutorailState);

		void LogUpgrade (BuildingType buildingType, int level);

		/// <summary>
		/// CollectType has CREDITS as its only member, so every collection reported here is of
		/// credits, with param passed along beside it.
		/// </summary>
		void LogCollection (CollectType collectType, float param);

		void LogEnhanceItem (MechPartsEquipSlot equipEquipSlot, Rarity rarity, int newLevel);

		void LogEncounteredBattle (BattleType battleType, int levelDifference);

		/// <summary>
		/// battleResult is one of WIN, LOSE or WITHDRAW, and levelDifference comes with it just as
		/// it does with LogEncounteredBattle for the same battle type.
		/// </summary>
		void LogBattleResult (BattleType battleType, BattleResult battleResult, int levelDifference);

		void LogShuffle (int cost);

		void LogEngage ();

		void LogMenuChange (string sourceMenu, string destinationMenu, float durationOnSourceMenu);

		void LogResearch (string researchName, int researchLevel);

		void LogSpeedup (BuildingType upgradeType, int buildingLevel, int diamondsSpent);

		void LogBuyShip ();

		void LogLogoutAccount ();

		void LogInviteAlly ();

		void LogAcceptedPendingFriendRequest ();

		void LogDenyPendingFriendRequest ();

		void LogViewPlanet (float differenceAgainstEnemy);

		void LogLandOnPlanet (float differenceAgainstEnemy);

		void LogViewLeaderBoard (LeaderboardType viewLeaderboardSource, LeaderboardType leaderboardType);

		void LogUseActiveSkill (string activeSkillName, int turn);

		void LogShopReward (GachaType gachaType, Rarity rewardRarity);

		void LogRequestShopPurchase (GachaType gachaType, int requestAmount);

		void LogViewBulletin ();

		void LogViewBattleLog ();

		void LogEnhanceColor ();

		void LogViewPurchaseDiamonds (string sourceMenuName);

		/// <summary>
		/// patchType tells a full download from a partial update; LogCompletePatch takes no
		/// argument, so it cannot say which of the two finished.
		/// </summary>
		void LogStartPatch (PatchType patchType);

		void LogCompletePatch ();

		void LogLoginWithAccount (AuthResponse authResponse);

		void LogCreateNewAccount (bool hasReferral);

		void LogTutorial (string tutorialName, int stateId);

		void LogPurchaseDiamonds (PurchaseDiamondsState purchaseDiamondsState);

		void LogExitShipInfo (int shipIndex, int shipLevel, int creditAmount);

		void LogExitFuelInfo (int shipIndex, int fuelLevel, int fuelAmount);

		void LogExitMenuInfo (string menuName);

		void LogPurchaseStageInfo (MobileStoreTransactionState transactionState);

		/// <summary>
		/// The product identifier, currency code and price are all passed as strings, so price
		/// reaches the loggers as text rather than a number.
		/// </summary>
		void LogPremiumCurrencyPurchase (string productIdentifier, string currencyCode, string price);

		void LogClientUpdate (BuildType buildType, NetworkPlatform networkPlatform, int clientVersion);

		void LogCompletedAchievement (string achievementName);

		void LogCollectSmallTokens (int tokenAmount);

		void LogCollectFriendshipTokens (int friendshipTokenAmount);

		void LogViewDiamondPurchaseWindow (string sourceOfWindow);
	}
}
