/*
 * Sends game events to GameAnalytics through GA.API. Most methods build a colon-separated design
 * event id from fixed words and the arguments, with enums written by name, and some pass a number
 * as the event value. Where no value is passed, details such as a level or state go into the id,
 * so each variant counts separately. Premium purchases are sent as business events with a
 * whole-number price. Initialize waits until GameContainer is initialized, then fills in the build
 * label and activates the GA object.
 */
using System;
using Mech.Battle;
using Mech.GameData;
using Mech.Model.MechParts;
using Mech.Network;
using Mech.Purchase;
using Mech.StaticData;
using Mech.UI.Views.Leaderboard;
using Toolbox.DependencyInjection;
using UnityEngine;
using Action = System.Action;

namespace Mech.Analytics
{
	public class GameAnalyticsService : AnalyticsServiceAdapter
	{
		/// <summary>
		/// The build label joins network platform, build type and client version with single
		/// spaces. It is set before the GA object is activated.
		/// </summary>
		public void Initialize()
		{
			GameContainer.ExecuteWhenInitialized(() =>
			{
				GA.SettingsGA.Build = GameContainer.Config.NetworkPlatform + " " +  GameContainer.Config.BuildType + " " + GameContainer.Config.ClientVersion;
				GameContainer.GAObject.gameObject.SetActive(true);
			});
		}

		public override void LogSpeedup (BuildingType upgradeType, int buildingLevel, int diamondsSpent)
		{
			// The building level goes in the id and the diamonds spent are the value: level 4 with
			// 20 diamonds gives "Speedup:<type>:4" with value 20.
			GA.API.Design.NewEvent("Speedup:" + upgradeType + ":" + buildingLevel, diamondsSpent);
		}

		public override void LogUpgrade (BuildingType upgradeType, int level)
		{
			GA.API.Design.NewEvent("Upgrade:" + upgradeType, level);
		}

		public override void LogShipUpgrade (int level)
		{
			GA.API.Design.NewEvent("Upgrade:Ship", level);
		}

		public override void LogEngage ()
		{
			GA.API.Design.NewEvent("Engage");
		}

		public override void LogMenuChange (string sourceMenu, string destinationMenu, float durationOnSourceMenu)
		{
			// The source and destination menus form the id, and the time spent on the source menu
			// is the value.
			GA.API.Design.NewEvent("SceneUpdate:" + sourceMenu + ":" + destinationMenu, durationOnSourceMenu);	
		}
		
		public override void LogEnhanceItem (MechPartsEquipSlot equipEquipSlot, Rarity rarity, int newLevel)
		{
			GA.API.Design.NewEvent("Enhance:" + equipEquipSlot + ":" + rarity, newLevel);
		}

		public override void LogEncounteredBattle (BattleType battleType, int levelDifference)
		{
			GA.API.Design.NewEvent("MatchedInPvpBattle:" + battleType, levelDifference);
		}

		public override void LogBattleResult (BattleType battleType, BattleResult battleResult, int levelDifference)
		{
			GA.API.Design.NewEvent("BattleResult:" + battleType + ":" + battleResult, levelDifference);
		}
		
		public override void LogShuffle (int cost)
		{
			GA.API.Design.NewEvent("Shuffle", cost);
		}
		
		public override void LogResearch (string researchName, int researchLevel)
		{
			// The level is part of the id rather than the value, so each research level shows as
			// its own event.
			GA.API.Design.NewEvent("Resesarch:" + researchName + ":" + researchLevel);
		}

		public override void LogBuyShip ()
		{
			GA.API.Design.NewEvent("ShipPurchased");
		}

		public override void LogAcceptedPendingFriendRequest ()
		{
			GA.API.Design.NewEvent("AllyAcceptPendingRequest");
		}

		public override void LogInviteAlly ()
		{
			GA.API.Design.NewEvent("AllyInvited");
		}

		public override void LogDenyPendingFriendRequest ()
		{
			GA.API.Design.NewEvent("AllyDenyPendingRequest");
		}

		public override void LogLandOnPlanet (float differenceAgainstEnemy)
		{
			GA.API.Design.NewEvent("PlanetLanded", differenceAgainstEnemy);
		}

		public override void LogViewPlanet (float differenceAgainstEnemy)
		{
			GA.API.Design.NewEvent("PlanetViewed", differenceAgainstEnemy);
		}

		public override void LogCollection (CollectType collectType, float param)
		{
			GA.API.Design.NewEvent("Collect:" + collectType, param);
		}
		
		public override void LogCompletePatch ()
		{
			GA.API.Design.NewEvent("PatchCompleted");
		}

		public override void LogStartPatch (PatchType patchType)
		{
			GA.API.Design.NewEvent("PatchStarted:" + patchType);
		}

		public override void LogCreateNewAccount (bool hasReferral)
		{
			// The referral flag is sent as value 1 when true and 0 when false.
			GA.API.Design.NewEvent("AccountCreated", hasReferral ? 1 : 0);
		}

		public override void LogLoginWithAccount (AuthResponse authResponse)
		{
			// The auth response is written into the id by its name, with no value attached.
			GA.API.Design.NewEvent("AccountLoggedIn:" + authResponse);
		}

		public override void LogLogoutAccount()
		{
			GA.API.Design.NewEvent("AccountLoggedOut");
		}

		public override void LogStartPlaySession (RuntimePlatform platformType) {
			GA.API.Design.NewEvent("StartPlaySession:" + platformType);
		}

		public override void LogUseActiveSkill (string activeSkillName, int turn)
		{
			// The skill name goes into the id and the battle turn is the value.
			GA.API.Design.NewEvent("BattleUseSkill:" + activeSkillName, turn);
		}

		public override void LogShopReward (GachaType gachaType, Rarity rewardRarity)
		{
			GA.API.Design.NewEvent("ShopReward:" + gachaType + ":" + rewardRarity);
		}

		public override void LogRequestShopPurchase (GachaType gachaType, int requestAmount)
		{
			GA.API.Design.NewEvent("ShopPurchase:" + gachaType, requestAmount);
		}

		public override void LogViewLeaderBoard (LeaderboardType viewLeaderboardSource, LeaderboardType leaderboardType)
		{
			GA.API.Design.NewEvent("Leaderboard:" + viewLeaderboardSource + ":" + leaderboardType);
		}

		public override void LogExitFuelInfo (int shipIndex, int fuelLevel, int fuelAmount)
		{
			// For example, ship 0 with fuel level 3 and 120 fuel gives
			// "ExitInfo:FuelInfo:Ship_0:FuelLevel_3" with value 120.
			GA.API.Design.NewEvent("ExitInfo:FuelInfo:Ship_"+shipIndex+":FuelLevel_"+fuelLevel, fuelAmount);
		}

		public override void LogExitShipInfo (int shipIndex, int shipLevel, int creditAmount)
		{
			GA.API.Design.NewEvent("ExitInfo:ShipInfo:Ship_"+shipIndex + ":ShipLevel_" + shipLevel, creditAmount);
		}

		public override void LogExitMenuInfo (string menuName)
		{
			GA.API.Design.NewEvent("ExitInfo:LastMenu:"+menuName);
		}

		public override void LogPurchaseDiamonds (PurchaseDiamondsState purchaseDiamondsState)
		{
			GA.API.Design.NewEvent("PurchaseDiamondState:" + purchaseDiamondsState);
		}

		public override void LogPremiumCurrencyPurchase (string productIdentifier, string currencyCode, string price)
		{
			// Removes the dots and parses the rest: "4.99" becomes 499, which is sent with the
			// currency code. Text that is not all digits once the dots are removed, such as "4,99"
			// or a currency sign, makes int.Parse throw.
			int priceInCents = int.Parse(price.Replace(".", string.Empty));
			GA.API.Business.NewEvent(productIdentifier, currencyCode, priceInCents);
		}

		public override void LogClientUpdate (BuildType buildType, NetworkPlatform networkPlatform, int clientVersion)
		{
			GA.API.Design.NewEvent("ClientUpdate:" + buildType + ":" + networkPlatform, clientVersion);
		}

		public override void LogTutorial (string tutorialName, int stateId)
		{
			// The state id is part of the event id, so each tutorial step is counted as a separate
			// event.
			GA.API.Design.NewEvent("Tutorial:" + tutorialName + ":" + stateId);
		}

		public override void LogCompletedAchievement (string achievementName)
		{
			GA.API.Design.NewEvent("CompletedAchievement:" + achievementName);
		}

		public override void LogCollectFriendshipTokens (int friendshipTokenAmount)
		{
			GA.API.Design.NewEvent("CollectFriendshipToken:", friendshipTokenAmount);
		}

		public override void LogCollectSmallTokens (int tokenAmount)
		{
			GA.API.Design.NewEvent("CollectSmallToken:", tokenAmount);
		}

		public override void LogViewPurchaseDiamonds (string sourceMenuName)
		{
			GA.API.Design.NewEvent("ShowPurchaseDiamondsWindow:" + sourceMenuName);
		}
	}
}
