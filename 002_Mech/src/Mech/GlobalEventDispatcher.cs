/*
 * Acts as a central hub of C# events: each method raises the event whose name it shares with an
 * "On" prefix, passing its arguments through unchanged. Game code that changes state calls a
 * method, and any number of listeners subscribe to the event without knowing who raised it. Each
 * raiser checks the event for null first, because invoking an event with no subscribers throws a
 * NullReferenceException. Handlers run synchronously on the caller's thread in the order they
 * subscribed, so a handler that throws skips the later ones and the exception reaches the caller.
 * Subscribing is open to any code, but raisers marked internal can only be called from within the
 * same assembly.
 */
using System;
using Mech.Model.Ship;
using Assets.Scripts.Mech.Model.Galaxy;
using Mech.Network;
using Mech.Model;
using Mech.Model.MechParts;
using Mech.StaticData;
using Mech.Battle.Pvp;
using Mech.Model.Allies;
using Mech.Battle;
using Mech.Network.Packets;


namespace Mech
{
	/// <summary>
	/// Holds no state beyond the subscriber lists of its events, so one instance must be shared by
	/// raisers and listeners for a notification to arrive.
	/// </summary>
	public class GlobalEventDispatcher
	{
		/// <summary>
		/// Raised by the internal Tick method, so only code in this assembly can drive it, while
		/// any code may subscribe.
		/// </summary>
		public event System.Action OnTick;
		public event System.Action OnConnectedToServer;
		/// <summary>
		/// Carries the server's reply to authentication to whoever subscribed before AuthResponse
		/// is called; later subscribers miss it, as no event here replays past values.
		/// </summary>
		public event System.Action<AuthResponse> OnAuthResponse; 
		public event System.Action<AccountCreationResult> OnAccountCreatedResponse;

		public event System.Action OnPlayerChanged;
		public event System.Action<GoldCollector> OnGoldCollectorChanged;
		public event System.Action<GoldStorage> OnGoldStorageChanged;
		public event System.Action OnGoldCountChanged;
		public event System.Action<Ship> OnShipChanged;
		public event System.Action<Model.MechParts.PlayerMech> OnMechChanged;
		/// <summary>
		/// The arguments arrive in the order mech, part, slot, exactly as MechEquipChanged receives
		/// them.
		/// </summary>
		public event System.Action<Model.MechParts.Mech, MechPart, MechPartsEquipSlot> OnMechEquipChanged;
		public event System.Action<Model.MechParts.PlayerMech> OnMechDisassembled;
		public event System.Action<Model.MechParts.PlayerMech> OnMechAssembled;
		public event System.Action OnSuccessfulyResetTechnologyTree;

		/// <summary>
		/// The int is the collected gold amount and the long is the collector's oid, matching
		/// GoldCollected's parameter order.
		/// </summary>
		public event System.Action<int, long> OnGoldCollected;
		public event System.Action<long> OnGoldCollectorUpgradeStarted;
		public event System.Action<GoldCollector> OnGoldCollectorUpgradeFinished;
		/// <summary>
		/// Has the same signature as OnBuildingUpgradeStarted, so a handler method can be attached
		/// to either one.
		/// </summary>
		public event System.Action<long, BuildingType> OnBuildingStarted;
		public event System.Action<GoldStorage> OnGoldStorageUpgradeFinished;
		public event System.Action<Ship> OnShipUpgradeFinished;
		public event System.Action OnMechsReordered;
		public event System.Action OnSwitchedShip;
		public event System.Action<long> OnInventoryItemRemoved;
		/// <summary>
		/// The bool comes from InventoryItemAdded, where it defaults to true.
		/// </summary>
		public event System.Action<MechPart, bool> OnInventoryItemAdded;
		public event System.Action<MechPart> OnInventoryItemModified;
		public event System.Action OnGalacticChanged;
		public event System.Action<Planet> OnPlanetChanged;
		public event System.Action<AlliesType> OnAlliesChanged;
		public event System.Action<long, BuildingType> OnBuildingUpgradeStarted;

		public event System.Action OnResearchCenterRequested;
		public event System.Action OnMailboxDailyRewardsRequested;
		public event System.Action<Building> OnBuildingChanged;
		public event System.Action<Building> OnBuildingUpgradeFinished;
		/// <summary>
		/// The first template is the previous technology and the second the new one, as forwarded
		/// by UpdatedTechnology.
		/// </summary>
		public event System.Action<Ship, TechnologyTemplate, TechnologyTemplate> OnUpdatedTechnology;
		
		public event System.Action OnShipDespawned;
		public event System.Action<Ship3DConfig> OnShipSpawned;
		
		public event System.Action<int> OnFightTurnStarted;
		public event System.Action<MechInBattle, SkillUseResult> OnFightSkillCastResult;
		public event System.Action<MechFightResult, float> OnFightFinished;
		/// <summary>
		/// The rewards array is a reference, so every handler sees the same array instance and any
		/// change one handler makes is visible to the rest and to the caller.
		/// </summary>
		public event System.Action<BattleResult, RewardInfo[], float> OnBattleFinished;

		public event System.Action<MailPacket> OnMailAdded;
		public event System.Action<long> OnMailRemoved;

		public event System.Action OnTutorialFinished;
		public event System.Action<bool> OnFbConnectResult;

		public event System.Action OnBuildingNewMech;
		public event System.Action<int> OnPowerReamingChangedTo;
		public event System.Action<AchievementTemplate> OnAchievementCompleted;


		public void ConnectedToServer()
		{
			if (OnConnectedToServer != null)
			{
				OnConnectedToServer();
			}
		}

		/// <summary>
		/// The parameter's type and this method share a name; inside the method the parameter type
		/// still resolves to the AuthResponse type from the imported namespaces.
		/// </summary>
		public void AuthResponse(AuthResponse result)
		{
			if (OnAuthResponse != null)
			{
				OnAuthResponse(result);
			}
		}
		public void AccountCreatedResponse(AccountCreationResult result)
		{
			if (OnAccountCreatedResponse != null)
			{
				OnAccountCreatedResponse(result);
			}
		}
		public void GoldCollectorChanged(GoldCollector collector)
		{
			if (OnGoldCollectorChanged != null)
			{
				OnGoldCollectorChanged (collector);
			}
		}
		public void GoldStorageChanged(GoldStorage storage)
		{
			if (OnGoldStorageChanged != null)
			{
				OnGoldStorageChanged(storage);
			}
		}
		public void GoldCountChanged()
		{
			if (OnGoldCountChanged != null)
			{
				OnGoldCountChanged ();
			}
		}
		public void ShipChanged(Ship ship)
		{
			if (OnShipChanged != null)
			{
				OnShipChanged (ship);
			}
		}

		public void InventoryItemRemoved(long itemOid)
		{
			if (OnInventoryItemRemoved != null)
			{
				OnInventoryItemRemoved (itemOid);
			}
		}
		/// <summary>
		/// When the caller omits the flag it is passed as true, so a listener sees false only when
		/// a caller sets it explicitly.
		/// </summary>
		public void InventoryItemAdded(MechPart item, bool old = true)
		{
			if (OnInventoryItemAdded != null)
			{
				OnInventoryItemAdded (item, old);
			}
		}
		public void InventoryItemModified(MechPart item)
		{
			if (OnInventoryItemModified != null)
			{
				OnInventoryItemModified (item);
			}
		}

		public void PlayerChanged()
		{
			if (OnPlayerChanged != null)
			{
				OnPlayerChanged ();
			}
		}
		internal void MechChanged(Model.MechParts.PlayerMech mech)
		{
			if (OnMechChanged != null)
			{
				OnMechChanged (mech);
			}
		}
		internal void MechEquipChanged(Model.MechParts.Mech mech, MechPart item, MechPartsEquipSlot equipEquipSlot)
		{
			if (OnMechEquipChanged != null)
			{
				OnMechEquipChanged (mech, item, equipEquipSlot);
			}
		}
		internal void MechsReordered()
		{
			if (OnMechsReordered != null)
			{
				OnMechsReordered ();
			}
		}
		public void SwitchedShip()
		{
			if (OnSwitchedShip != null)
			{
				OnSwitchedShip ();
			}
		}
		internal void MechDisassembled(Model.MechParts.PlayerMech mech)
		{
			if (OnMechDisassembled != null)
			{
				OnMechDisassembled (mech);
			}
		}
		internal void MechAssembled(Model.MechParts.PlayerMech mech)
		{
			if (OnMechAssembled != null)
			{
				OnMechAssembled (mech);
			}
		}

		internal void GalacticChanged()
		{
			if (OnGalacticChanged != null)
			{
				OnGalacticChanged ();
			}
		}
		internal void PlanetChanged(Planet planet)
		{
			if (OnPlanetChanged != null)
			{
				OnPlanetChanged (planet);
			}
		}
		internal void AlliesChanged(AlliesType type)
		{
			if (OnAlliesChanged != null)
			{
				OnAlliesChanged (type);
			}
		}




		/// <summary>
		/// Every subscriber runs on each call, so the cost of one tick grows with the number of
		/// attached handlers.
		/// </summary>
		internal void Tick()
		{
			if (OnTick != null)
			{
				OnTick ();
			}
		}
		/// <summary>
		/// Forwards the amount and the collector oid unchanged; a zero or negative amount still
		/// raises the event.
		/// </summary>
		internal void GoldCollected(int gold, long collectorOid)
		{
			if (OnGoldCollected != null)
			{
				OnGoldCollected(gold, collectorOid);
			}
		}
		internal void GoldCollectorUpgradeStarted(long goldCollectorOid)
		{
			if (OnGoldCollectorUpgradeStarted != null)
			{
				OnGoldCollectorUpgradeStarted (goldCollectorOid);
			}
		}
		internal void GoldCollectorUpgradeFinished(GoldCollector collector)
		{
			if (OnGoldCollectorUpgradeFinished != null)
			{
				OnGoldCollectorUpgradeFinished (collector);
			}
		}
		/// <summary>
		/// Passes the building oid and its type straight to listeners of OnBuildingStarted.
		/// </summary>
		internal void BuildingStarted(long buildingOid, BuildingType type)
		{
			if (OnBuildingStarted != null)
			{
				OnBuildingStarted (buildingOid, type);
			}
		}
		internal void GoldStorageUpgradeFinished(GoldStorage storage)
		{
			if (OnGoldStorageUpgradeFinished != null)
			{
				OnGoldStorageUpgradeFinished (storage);
			}
		}

		internal void ShipUpgradeFinished(Ship ship)
		{
			if (OnShipUpgradeFinished != null)
			{
				OnShipUpgradeFinished (ship);
			}
		}
		internal void ResearchCenterRequested()
		{
			if (OnResearchCenterRequested != null)
			{
				OnResearchCenterRequested ();
			}
		}
		internal void MailboxDailyRewardsRequested()
		{
			if (OnMailboxDailyRewardsRequested != null)
			{
				OnMailboxDailyRewardsRequested ();
			}
		}

		/// <summary>
		/// The first argument, named shipOid here, is forwarded as the long of
		/// OnBuildingUpgradeStarted, so handlers receive whatever oid the caller supplies.
		/// </summary>
		internal void BuildingUpgradeStarted(long shipOid, BuildingType buildingType)
		{
			if (OnBuildingUpgradeStarted != null)
			{
				OnBuildingUpgradeStarted (shipOid, buildingType);
			}
		}

		internal void BuildingChanged(Building building)
		{
			if (OnBuildingChanged != null)
			{
				OnBuildingChanged (building);
			}
		}
		public void BuildingUpgradeFinished(Building building)
		{
			if (OnBuildingUpgradeFinished != null)
			{
				OnBuildingUpgradeFinished (building);
			}
		}
		/// <summary>
		/// Forwards the ship with the old and new templates in that order; either template may be
		/// null if the caller passes null, as nothing here checks them.
		/// </summary>
		internal void UpdatedTechnology(Ship ship, TechnologyTemplate oldTech, TechnologyTemplate newTech)
		{
			if (OnUpdatedTechnology != null)
			{
				OnUpdatedTechnology (ship, oldTech, newTech);
			}
		}
		public void ShipDespawned()
		{
			if (OnShipDespawned != null)
			{
				OnShipDespawned ();
			}
		}
		public void ShipSpawned(Ship3DConfig shipConfig)
		{
			if (OnShipSpawned != null)
			{
				OnShipSpawned (shipConfig);
			}
		}
		/// <summary>
		/// The crosshair grade float goes to listeners exactly as given, with no clamping or
		/// rounding.
		/// </summary>
		public void FightFinished(MechFightResult result, float crosshairGrade)
		{
			if (OnFightFinished != null)
			{
				OnFightFinished (result, crosshairGrade);
			}
		}
		/// <summary>
		/// Passes the result, the reward array and the crosshair grade together so listeners get
		/// all three in a single call.
		/// </summary>
		public void BattleFinished(BattleResult result, RewardInfo[] rewards, float crosshairGrade)
		{
			if (OnBattleFinished != null)
			{
				OnBattleFinished (result, rewards, crosshairGrade);
			}
		}

		/// <summary>
		/// Forwards the turn number as given; nothing here checks that turns arrive in order or
		/// without gaps.
		/// </summary>
		public void FightTurnStarted(int turnNumber)
		{
			if (OnFightTurnStarted != null)
			{
				OnFightTurnStarted (turnNumber);
			}
		}
		public void FightSkillCastResult(MechInBattle mech, SkillUseResult skill)
		{
			if (OnFightSkillCastResult != null)
			{
				OnFightSkillCastResult (mech, skill);
			}
		}
		/// <summary>
		/// The mail packet object itself is handed to every listener, so they all share one
		/// instance.
		/// </summary>
		public void MailAdded(MailPacket mail)
		{
			if (OnMailAdded != null)
			{
				OnMailAdded (mail);
			}
		}
		public void MailRemoved(long mailOid)
		{
			if (OnMailRemoved != null)
			{
				OnMailRemoved (mailOid);
			}
		}
		public void TutorialFinished()
		{
			if (OnTutorialFinished != null)
			{
				OnTutorialFinished ();
			}
		}

		public void AchievementCompleted(AchievementTemplate achievementTemplate)
		{
			if (OnAchievementCompleted != null)
			{
				OnAchievementCompleted(achievementTemplate);
			}
		}

		/// <summary>
		/// Only raises OnSuccessfulyResetTechnologyTree; the reset itself must already have
		/// happened in the caller.
		/// </summary>
		public void ResetTechnologyTree()
		{
			if (OnSuccessfulyResetTechnologyTree != null)
			{
				OnSuccessfulyResetTechnologyTree ();
			}
		}
		
		/// <summary>
		/// The bool tells listeners whether the connect attempt succeeded and is passed on
		/// unchanged.
		/// </summary>
		public void FbConnectResult(bool result)
		{
			if (OnFbConnectResult != null)
			{
				OnFbConnectResult (result);
			}
		}

		public void BuildingNewMech()
		{
			if(OnBuildingNewMech != null)
			{
				OnBuildingNewMech();
			}
		}

		/// <summary>
		/// The int value is forwarded as is to OnPowerReamingChangedTo, so any range check must
		/// happen in the caller or in a listener.
		/// </summary>
		public void PowerReamingChangedTo(int powerReaming)
		{
			if(OnPowerReamingChangedTo != null)
			{
				OnPowerReamingChangedTo(powerReaming);
			}
		}
	}
}
