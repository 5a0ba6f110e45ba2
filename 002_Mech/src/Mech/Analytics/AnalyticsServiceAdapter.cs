/*
 * Declares every analytics event as a virtual method with an empty body, so a subclass overrides
 * only the events it reports and any other call does nothing. Arguments carry the details, such as
 * levels, enum categories, amounts and menu names; nothing is stored or checked here.
 * GameAnalyticsService overrides most of these methods, but not all of them.
 */
using Mech.Battle;
using Mech.Model.MechParts;
using Mech.Network;
using Mech.Purchase;
using Mech.StaticData;
using Mech.UI.Views.Leaderboard;
using Toolbox.DependencyInjection;
using UnityEngine;
using Mech.UI.Popup;

namespace Mech.Analytics
{
	public class AnalyticsServiceAdapter : AnalyticsService
	{
		public virtual void LogStartPlaySession (RuntimePlatform platformType)
		{
		}

		/// <summary>
		/// Not overridden by GameAnalyticsService, so it stays a no-op there; LogTutorialState
		/// below is likewise left empty.
		/// </summary>
		public virtual void LogJoinBattlefield (string levelName)
		{
		}

		public virtual void LogTutorialState (string tutorialName, string tutorailState) 
		{
		}

		public virtual void LogUpgrade (BuildingType upgradeType, int level)
		{
		}

		/// <summary>
		/// Separate from LogUpgrade; GameAnalyticsService sends this one under the fixed id
		/// "Upgrade:Ship" with the level as the value.
		/// </summary>
		public virtual void LogShipUpgrade (int level)
		{
		}

		public virtual void LogCollection (CollectType collectType, float param)
		{
		}
		
		public virtual void LogEnhanceItem (MechPartsEquipSlot equipEquipSlot, Rarity rarity, int newLevel)
		{
		}

		public virtual void LogEncounteredBattle (BattleType battleType, int levelDifference)
		{
		}

		public virtual void LogBattleResult (BattleType battleType, BattleResult battleResult, int levelDifference)
		{
		}

		public virtual void LogShuffle(int cost) {
		}

		public virtual void LogEngage()
		{
		}

		public virtual void LogMenuChange (string sourceMenu, string destinationMenu, float durationOnSourceMenu)
		{
		}

		public virtual void LogResearch (string researchName, int researchLevel)
		{
		}

		public virtual void LogSpeedup (BuildingType upgradeType, int buildingLevel, int diamondsSpent)
		{
		}

		public virtual void LogBuyShip ()
		{
		}

		public virtual void LogLogoutAccount()
		{
		}

		public virtual void LogInviteAlly ()
		{
		}

		public virtual void LogAcceptedPendingFriendRequest ()
		{
		}

		public virtual void LogDenyPendingFriendRequest ()
		{
		}

		public virtual void LogViewPlanet (float differenceAgainstEnemy)
		{
		}

		public virtual void LogLandOnPlanet (float differenceAgainstEnemy)
		{
		}

		public virtual void LogViewLeaderBoard (LeaderboardType viewLeaderboardSource, LeaderboardType leaderboardType)
		{
		}

		public virtual void LogUseActiveSkill (string activeSkillName, int turn)
		{
		}

		public virtual void LogShopReward (GachaType gachaType, Rarity rewardRarity)
		{
		}

		public virtual void LogRequestShopPurchase (GachaType gachaType, int requestAmount)
		{
		}

		/// <summary>
		/// This method and the next two stay empty in GameAnalyticsService.
		/// </summary>
		public virtual void LogViewBulletin ()
		{
		}

		public virtual void LogViewBattleLog ()
		{
		}

		public virtual void LogEnhanceColor ()
		{
		}


		/// <summary>
		/// Overridden by GameAnalyticsService, unlike the similarly named
		/// LogViewDiamondPurchaseWindow at the end, which stays empty there.
		/// </summary>
		public virtual void LogViewPurchaseDiamonds (string sourceMenuName)
		{
		}

		public virtual void LogStartPatch (PatchType patchType)
		{
		}

		public virtual void LogCompletePatch ()
		{
		}

		public virtual void LogLoginWithAccount (AuthResponse authResponse)
		{
		}

		public virtual void LogCreateNewAccount (bool hasReferral)
		{
		}

		public virtual void LogTutorial (string tutorialName, int stateId)
		{
		}

		public virtual void LogPurchaseDiamonds (PurchaseDiamondsState purchaseDiamondsState)
		{
		}

		/// <summary>
		/// GameAnalyticsService puts shipIndex and shipLevel in the event id and sends creditAmount
		/// as the value.
		/// </summary>
		public virtual void LogExitShipInfo (int shipIndex, int shipLevel, int creditAmount)
		{
		}

		public virtual void LogExitFuelInfo (int shipIndex, int fuelLevel, int fuelAmount)
		{
		}

		public virtual void LogExitMenuInfo (string menuName)
		{
		}

		/// <summary>
		/// Stays empty in GameAnalyticsService.
		/// </summary>
		public virtual void LogPurchaseStageInfo (MobileStoreTransactionState toString)
		{
		}

		/// <summary>
		/// GameAnalyticsService turns the price text into a whole number by removing its dots, so
		/// "4.99" is sent as 499.
		/// </summary>
		public virtual void LogPremiumCurrencyPurchase (string productIdentifier, string currencyCode, string price)
		{
		}

		public virtual void LogClientUpdate (BuildType buildType, NetworkPlatform networkPlatform, int clientVersion)
		{
		}

		public virtual void LogCompletedAchievement (string achievementName)
		{
		}

		public virtual void LogCollectSmallTokens (int tokenAmount)
		{
		}

		public virtual void LogCollectFriendshipTokens (int friendshipTokenAmount)
		{
		}

		public virtual void LogViewDiamondPurchaseWindow (string sourceWindow)
		{
		}
	}
}
