/*
 * Builds and maintains the 3D main-menu scene for the player's selected ship. It loads a scene
 * prefab and shows the texture for the current planet. It then instantiates the ship and places
 * gold collectors, gold storages and companion buildings under slot objects taken from the ship's
 * Ship3DConfig. OnEnable subscribes to global game events and OnDisable unsubscribes and tears the
 * scene down; between them, handlers respawn or animate single parts as the model changes. Each
 * spawned object is stored with the prefab path it came from, so upgrade handlers rebuild a model
 * only when the new template prefab differs. Loading progress is reported through nested
 * LoadingStatus objects from asynchronous instantiation.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mech.Model.Galaxy;
using Mech.GameData;
using Mech.GameState;
using Mech.Model;
using Mech.Model.Ship;
using Mech.StaticData;
using Mech.UI;
using Mech.UI.Popup;
using Mech.UI.Views;
using Mech.UI.Views.MainMenu;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Util;
using Toolbox.Util.Resources;
using UnityEngine;
using Building = Mech.Model.Ship.Building;
using GoldCollector = Mech.Model.Ship.GoldCollector;
using GoldStorage = Mech.Model.Ship.GoldStorage;
using Ship = Mech.Model.Ship.Ship;

namespace Mech.SceneControllers {
	public class MainMenuSceneController : SceneController {
		[Inject]
		private HBGResources resources;
		[Inject]
		private GlobalEventDispatcher ged;
		[Inject]
		private MechGuiService MechGuiService;
		[Inject]
		private MechPopupService popupService;
		[Inject]
		private Mech.StaticData.StaticDataLoader staticDataLoader;
		[Inject]
		private StaticDataHelper staticDataHelper;
		[Inject]
		private ShipResourceService shipResourceService;
		[Inject]
		private MainMenu2DUIController mainMenuUIController;

		/// <summary>
		/// Clip names played on a collector slot's animation component.
		/// </summary>
		private const string COLLECTOR_ANIMATION_FLY_IN = "CollectorFlyIn";
		private const string COLLECTOR_ANIMATION_FLY_AWAY = "CollectorFlyAway";
		private const string COLLECTOR_ANIMATION_COLLECT_GOLD = "CollectorCollectGold";
		/// <summary>
		/// Resource path of the scene prefab, loaded when OnEnable finds no scene root.
		/// </summary>
		private const string SCENE_PREFAB = "Scene3DPrefabs/MainMenu/MainMenuShipScene";

		/// <summary>
		/// Root of the loaded scene; null means not loaded yet or already destroyed, and OnEnable
		/// uses this to choose between loading and reactivating.
		/// </summary>
		private GameObject mainMenuSceneGO;
		/// <summary>
		/// Looked up inside the scene prefab in OnMainMenuSceneCreated and used by
		/// UpdatePlanetMaterial.
		/// </summary>
		private PlanetImageContainer planetImageContainer = null;
		/** Spawned ship object and info */
		private SpawnedObjectInfo shipSO;
		/// <summary>
		/// Each companion-building record is replaced by its spawn callback once instantiation
		/// completes, and OnBuildingUpgradeFinished compares its prefab against the new template.
		/// </summary>
		private SpawnedObjectInfo rcSO;	//research center
		private SpawnedObjectInfo cqSO;	//crew quarters
		private SpawnedObjectInfo hgSO;	//hangar
		private SpawnedObjectInfo fgSO; //fuel generator
		private SpawnedObjectInfo whSO; //warehouse

		/// <summary>
		/// Keyed by slot index and filled only when instantiation finishes; DestroyShip clears both
		/// maps.
		/// </summary>
		private Dictionary<int, SpawnedObjectInfo> collectorsSOs = new Dictionary<int, SpawnedObjectInfo>();
		private Dictionary<int, SpawnedObjectInfo> storagesSOs = new Dictionary<int, SpawnedObjectInfo>();

		/// <summary>
		/// Set in OnShipSpawned; every slot-based spawn and click handler reads its slot arrays.
		/// </summary>
		private Ship3DConfig shipConfig;

		/// <summary>
		/// Per-slot callbacks that fire once after the matching popup is shown; registering again
		/// for the same index replaces the earlier callback.
		/// </summary>
		private Dictionary<int, System.Action> onCollectorClickedListeners = new Dictionary<int, System.Action>();
		private Dictionary<int, System.Action> onStorageClickedListeners = new Dictionary<int, System.Action>();
		#region public methods

		public Ship3DConfig CurrentShipConfig {
			get { return shipConfig; }
		}

		public void RegisterOnCollectorClicked(int idx, System.Action callback){
			onCollectorClickedListeners[idx] = callback;
		}

		public void RegisterOnStorageClicked(int idx, System.Action callback){
			onStorageClickedListeners[idx] = callback;
		}

		#endregion

		#region inherited from Controller

		/// <summary>
		/// On first load the returned status holds a sub-task that completes only inside the
		/// instantiation callback, after the ship-loading status has been attached as its child, so
		/// progress covers the ship as well as the scene.
		/// </summary>
		protected override LoadingStatus OnEnable() {
			LoadingStatus loadingStatus;
			if (mainMenuSceneGO == null) {
				var subTaskLoadingStatus = new LoadingStatus("MainMenuSceneController#SubTaskLoading", null);
				loadingStatus = resources.Instantiate<GameObject>(SCENE_PREFAB, (go) => {
					subTaskLoadingStatus.SetChildLoadingStatus(OnMainMenuSceneCreated(go));
					subTaskLoadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
				});
				loadingStatus.SetChildLoadingStatus(subTaskLoadingStatus);
			}
			else {
				// Reached when a scene root already exists, for example one that finished loading
				// while the controller was disabled and was therefore hidden.
				mainMenuSceneGO.SetActive(true);
				loadingStatus = SpawnShip();
				Debug.LogWarning("Spawning ship?!");
			}

			// These subscriptions must match the removals in OnDisable one for one; otherwise
			// handlers would keep running against a destroyed scene or be added twice on
			// re-enable.
			ged.OnGoldCollected += OnGoldCollected;
			ged.OnShipChanged += OnShipChanged;
			ged.OnSwitchedShip += OnSwitchedShip;
			ged.OnGoldCollectorUpgradeStarted += OnGoldCollectorUpgradeStarted;
			ged.OnGoldCollectorUpgradeFinished += OnGoldCollectorUpgradeFinished;
			ged.OnGoldStorageUpgradeFinished += OnGoldStorageUpgradeFinished;
			ged.OnShipUpgradeFinished += OnShipUpgradeFinished;
			ged.OnBuildingStarted += OnOnBuildingStarted;
			ged.OnBuildingUpgradeStarted += OnBuildingUpgradeStarted;
			ged.OnBuildingUpgradeFinished += OnBuildingUpgradeFinished;
			ged.OnPlanetChanged += UpdatePlanetMaterial;

			return loadingStatus;
		}

		protected override void OnDisable() {
			ged.OnGoldCollected -= OnGoldCollected;
			ged.OnShipChanged -= OnShipChanged;
			ged.OnSwitchedShip -= OnSwitchedShip;
			ged.OnGoldCollectorUpgradeStarted -= OnGoldCollectorUpgradeStarted;
			ged.OnGoldCollectorUpgradeFinished -= OnGoldCollectorUpgradeFinished;
			ged.OnGoldStorageUpgradeFinished -= OnGoldStorageUpgradeFinished;
			ged.OnShipUpgradeFinished -= OnShipUpgradeFinished;
			ged.OnBuildingStarted -= OnOnBuildingStarted;
			ged.OnBuildingUpgradeFinished -= OnBuildingUpgradeFinished;
			ged.OnBuildingUpgradeStarted -= OnBuildingUpgradeStarted;
			ged.OnPlanetChanged -= UpdatePlanetMaterial;

			// The ship goes first so its records are cleared and ShipDespawned is raised before
			// the scene root is destroyed.
			if (mainMenuSceneGO != null) {
				DestroyShip();
				MonoBehaviour.Destroy(mainMenuSceneGO);
				mainMenuSceneGO = null;
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Runs from the scene instantiation callback; the planet image and ship are set up before
		/// the enabled check.
		/// </summary>
		private LoadingStatus OnMainMenuSceneCreated(GameObject gameObject) {
			mainMenuSceneGO = gameObject;
			planetImageContainer = gameObject.GetComponentInChildren<PlanetImageContainer>();
			UpdatePlanetMaterial(GameContainer.Player.SelectedShip.CurrentPlanet);
			var loadingStatus = SpawnShip();
			// The controller may have been disabled while the prefab was loading; the scene is
			// kept but hidden, and the next OnEnable reactivates it.
			if (!Enabled) {
				mainMenuSceneGO.SetActive(false);
			}

			return loadingStatus;
		}

		#region planet materials

		/// <summary>
		/// A null planet hides the planet image; otherwise the image is shown with the environment
		/// texture.
		/// </summary>
		private void UpdatePlanetMaterial(Planet landedPlanet)
		{
			if (landedPlanet == null)
			{
				planetImageContainer.transform.gameObject.SetActive(false);
			}
			else
			{
				planetImageContainer.transform.gameObject.SetActive(true);
				// EnvironmentId is 1-based: an id of 1 selects element 0, and 0 or a value past
				// the array length would throw.
				planetImageContainer.renderer.material.mainTexture = planetImageContainer.PlanetEnviornmentImages[landedPlanet.Template.EnvironmentId-1];
			}
		}
		#endregion

		#region general ship events

		/// <summary>
		/// Changes to other ships are ignored; SpawnShip itself skips the rebuild when the prefab
		/// is unchanged.
		/// </summary>
		private void OnShipChanged(Ship ship) {
			if (ship == GameContainer.Player.SelectedShip) {
				SpawnShip();
			}
		}

		/// <summary>
		/// Forced because a newly selected ship may use the same prefab as the old one, and the
		/// prefab comparison alone would keep the old ship's parts.
		/// </summary>
		private void OnSwitchedShip() {
			SpawnShip(true);
		}
		#endregion

		#region gold collector

		/// <summary>
		/// A negative slot means the collector is not on the selected ship, so no animation plays.
		/// </summary>
		private void OnGoldCollected(int gold, long collectorOid) {
			var collectorSlot = GameContainer.Player.SelectedShip.GetCollectorSlot(collectorOid);
			if (collectorSlot >= 0) {
				shipConfig.CollectorSlots[collectorSlot].slot.animation.Play(COLLECTOR_ANIMATION_COLLECT_GOLD);
			}
		}

		/// <summary>
		/// Reached through OnOnBuildingStarted for GOLD_STORAGE.
		/// </summary>
		private void OnGoldStorageBuildStarted(long storageOid) {
			var storageSlot = GameContainer.Player.SelectedShip.GetStorageSlot(storageOid);
			if (storageSlot >= 0) {
				var storage = GameContainer.Player.SelectedShip.GoldStorages[storageSlot];
				SpawnStorage(storageSlot, storage);
			}
		}

		#endregion

		#region buildings

		/// <summary>
		/// Only a level-0 building gets a model here, because SpawnCompanionShip skips level-0
		/// buildings that are not under construction; buildings with higher levels keep their model
		/// until the upgrade finishes.
		/// </summary>
		private void OnBuildingUpgradeStarted(long shipOid, BuildingType type) {
			var ship = GameContainer.Player.GetShip(shipOid);
			if (ship == GameContainer.Player.SelectedShip) {
				switch (type) {
					case BuildingType.RESEARCH_CENTER:
						if (ship.ResearchCenter.Template.Lvl == 0)
							SpawnResearchCenter();
						break;
					case BuildingType.CREW_QUATER :
						if (ship.CrewQuarter.Template.Lvl == 0)
							SpawnCrewQuarters();
						break;
					case BuildingType.FUEL_GENERATOR:
						if (ship.FuelGenerator.Template.Lvl == 0)
							SpawnFuelGenerator();
						break;
					case BuildingType.HANGAR:
						if (ship.Hangar.Template.Lvl == 0)
							SpawnHangar();
						break;
					case BuildingType.WAREHOUSE:
						if (ship.Warehouse.Template.Lvl == 0)
							SpawnWarehouse();
						break;
				}
			}
		}

		/// <summary>
		/// Collectors and storages are resolved to a slot on the selected ship by id, but companion
		/// buildings are spawned on the selected ship without checking which ship the event belongs
		/// to.
		/// </summary>
		private void OnOnBuildingStarted(long buildingOid, BuildingType type) {
			switch (type) {
				case BuildingType.GOLD_COLLECTOR:
					OnGoldCollectorBuildStarted(buildingOid);
					break;
				case BuildingType.GOLD_STORAGE:
					OnGoldStorageBuildStarted(buildingOid);
					break;
				case BuildingType.RESEARCH_CENTER:						
					SpawnResearchCenter();
					break;
				case BuildingType.CREW_QUATER:						
					SpawnCrewQuarters();
					break;
				case BuildingType.FUEL_GENERATOR:
					SpawnFuelGenerator();
					break;
				case BuildingType.HANGAR:
					SpawnHangar();
					break;
				case BuildingType.WAREHOUSE:
					SpawnWarehouse();
					break;					
			}
		}

		private void OnGoldCollectorBuildStarted(long collectorOid) {
			var collectorSlot = GameContainer.Player.SelectedShip.GetCollectorSlot(collectorOid);
			if (collectorSlot >= 0) {
				var collector = GameContainer.Player.SelectedShip.GoldCollectors[collectorSlot];
				SpawnCollector(collectorSlot, collector);
			}
		}

		/// <summary>
		/// Fly-in starts the upgrade visual; the matching fly-away is played when the upgrade
		/// finishes with an unchanged prefab.
		/// </summary>
		private void OnGoldCollectorUpgradeStarted(long collectorOid) {
			var collectorSlot = GameContainer.Player.SelectedShip.GetCollectorSlot(collectorOid);
			if (collectorSlot >= 0) {
				shipConfig.CollectorSlots[collectorSlot].slot.animation.Play(COLLECTOR_ANIMATION_FLY_IN);
			}
		}

		private void OnGoldCollectorUpgradeFinished(GoldCollector collector) {
			var oid = collector.UniqueId;
			var collectorSlot = GameContainer.Player.SelectedShip.GetCollectorSlot(oid);
			if (collectorSlot >= 0) {
				// The model is rebuilt only when the upgrade changes the template prefab; if the
				// prefab is the same, the existing model stays and flies away.
				if (collectorsSOs[collectorSlot].prefab != collector.Template.Prefab) {
					GameObject go = collectorsSOs[collectorSlot].go;
					MonoBehaviour.Destroy(go);
					SpawnCollector(collectorSlot, collector);
				}
				else {
					shipConfig.CollectorSlots[collectorSlot].slot.animation.Play(COLLECTOR_ANIMATION_FLY_AWAY);
				}		
			}
		}

		private void OnGoldStorageUpgradeFinished(GoldStorage storage) {
			var oid = storage.UniqueId;
			var storageSlot = GameContainer.Player.SelectedShip.GetStorageSlot(oid);
			// Storages have no upgrade animation, so a finished upgrade with the same prefab
			// changes nothing on screen.
			if (storageSlot >= 0 && storagesSOs[storageSlot].prefab != storage.Template.Prefab) {
				GameObject storageGO = storagesSOs[storageSlot].go;
				MonoBehaviour.Destroy(storageGO);
				SpawnStorage(storageSlot, storage);
			}
		}

		/// <summary>
		/// The old object is destroyed before the new one is requested, because the new record is
		/// only assigned later in the asynchronous spawn callback.
		/// </summary>
		private void OnBuildingUpgradeFinished(Building building) {
			switch (building.BuildingType) {
				case BuildingType.RESEARCH_CENTER:
					Debug.LogError("Building pref :" + building.CurrentTemplate.Prefab + " so far: " + rcSO.prefab);
					if (rcSO.prefab != building.CurrentTemplate.Prefab) {
						MonoBehaviour.Destroy(rcSO.go);
						SpawnResearchCenter();
					}
					break;
				case BuildingType.CREW_QUATER:
					if (cqSO.prefab != building.CurrentTemplate.Prefab) {
						MonoBehaviour.Destroy(cqSO.go);
						SpawnCrewQuarters();
					}
					break;
				case BuildingType.FUEL_GENERATOR:
					if (fgSO.prefab != building.CurrentTemplate.Prefab) {
						MonoBehaviour.Destroy(fgSO.go);
						SpawnFuelGenerator();
					}
					break;
				case BuildingType.WAREHOUSE:
					if (whSO.prefab != building.CurrentTemplate.Prefab) {
						MonoBehaviour.Destroy(whSO.go);
						SpawnWarehouse();
					}
					break;
				case BuildingType.HANGAR:
					if (hgSO.prefab != building.CurrentTemplate.Prefab) {
						MonoBehaviour.Destroy(hgSO.go);
						SpawnHangar();
					}
					break;
			}
		}
		#endregion

		private void OnShipUpgradeFinished(Ship ship) {
			if (ship == GameContainer.Player.SelectedShip) {
				SpawnShip();
			}
		}

		#region ship object spawning

		/// <summary>
		/// The slot dictionaries are cleared with the ship so later upgrade handlers do not compare
		/// against records of destroyed objects.
		/// </summary>
		private void DestroyShip() {
			if (shipSO != null) {
				MonoBehaviour.Destroy(shipSO.go);
				ged.ShipDespawned();
				shipSO = null;
				collectorsSOs.Clear();
				storagesSOs.Clear();
			}
		}

		/// <summary>
		/// Returns an already-completed status when no ship is selected, when the current model
		/// matches the template prefab and force is false, or when the template has no prefab;
		/// otherwise it returns the instantiation status with a parts sub-status as its child.
		/// </summary>
		private LoadingStatus SpawnShip(bool force = false) {
			var loadingStatus = LoadingStatus.COMPLETED_LOADING_STATUS("MainMenuSceneController:SpawnShip");
			
			if (GameContainer.Player.SelectedShip != null) {
				var ship = GameContainer.Player.SelectedShip;
				if (shipSO == null || shipSO.prefab != ship.Template.Prefab || force) {
					DestroyShip();
					if (!string.IsNullOrEmpty(ship.Template.Prefab)) {
						var shipPartsLoadingStatus = new LoadingStatus("MainMenuSceneController#ShipPartsLoading", null);
						// The prefab path is passed on so OnShipSpawned can record which prefab
						// this instance came from.
						loadingStatus = resources.Instantiate<GameObject>(ship.Template.Prefab, (o) => {
							OnShipSpawned(o, ship.Template.Prefab, shipPartsLoadingStatus);
							shipPartsLoadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
						});
						loadingStatus.SetChildLoadingStatus(shipPartsLoadingStatus);
					}
				}
			}

			return loadingStatus;
		}

		/// <summary>
		/// shipConfig must be assigned before the UI handlers and auxiliary spawns, since both
		/// index its slot arrays; ShipSpawned is raised once the parts have been requested, not
		/// when they have finished loading.
		/// </summary>
		private void OnShipSpawned(GameObject shipGO, string prefab, LoadingStatus parentLoadingStatus) {
			shipSO = new SpawnedObjectInfo(shipGO, prefab);

			shipConfig = shipGO.GetComponent<Ship3DConfig>();
			InitializeShip3dUIHandlers();

			// Requires an active object tagged ShipRoot in the loaded scene, since
			// FindGameObjectWithTag searches only active objects.
			GameObject shipRoot = GameObject.FindGameObjectWithTag("ShipRoot");
			GameObjectUtil.AddChild(shipRoot, shipGO);
			SpawnAuxiliaryShips(parentLoadingStatus);
			ged.ShipSpawned(shipConfig);
		}

		/// <summary>
		/// Each part's loading status is attached as a child of the ship-parts status.
		/// </summary>
		private void SpawnAuxiliaryShips(LoadingStatus parentLoadingStatus) {
			SpawnCollectors(parentLoadingStatus);
			SpawnStorages(parentLoadingStatus);
			SpawnResearchCenter(parentLoadingStatus);
			SpawnCrewQuarters(parentLoadingStatus);
			SpawnFuelGenerator(parentLoadingStatus);
			SpawnHangar(parentLoadingStatus);
			SpawnWarehouse(parentLoadingStatus);
		}

		/// <summary>
		/// GoldCollectors is keyed by slot index, which also selects the collector slot in
		/// shipConfig.
		/// </summary>
		private void SpawnCollectors(LoadingStatus parentLoadingStatus) {
			var collectors = GameContainer.Player.SelectedShip.GoldCollectors;
			foreach (var kv in collectors) {
				var slot = kv.Key;
				var collector = kv.Value;
				parentLoadingStatus.SetChildLoadingStatus(SpawnCollector(slot, collector));
			}
		}

		private void SpawnStorages(LoadingStatus parentLoadingStatus) {
			var storages = GameContainer.Player.SelectedShip.GoldStorages;
			foreach (var kv in storages) {
				var slot = kv.Key;
				var storage = kv.Value;
				parentLoadingStatus.SetChildLoadingStatus(SpawnStorage(slot, storage));
			}
		}

		private LoadingStatus SpawnStorage(int slot, GoldStorage storage) {
			// The storage record is stored only when instantiation completes, keyed by the same
			// slot index.
			return SpawnUnderObject(shipConfig.StorageSlots[slot].slot, storage.Template.Prefab, (storageGO) => {
				storagesSOs[slot] = new SpawnedObjectInfo(storageGO, storage.Template.Prefab);
			});
		}

		private LoadingStatus SpawnCollector(int slot, GoldCollector collector) {
			return SpawnUnderObject(shipConfig.CollectorSlots[slot].slot, collector.Template.Prefab, (collectorGO) => {
				collectorsSOs[slot] = new SpawnedObjectInfo(collectorGO, collector.Template.Prefab);
				// A finished collector plays fly-away on spawn, while one under construction stays
				// in its slot.
				if (!collector.IsUnderConstruction)
					shipConfig.CollectorSlots[slot].slot.animation.Play(COLLECTOR_ANIMATION_FLY_AWAY);
			});
		}

		/// <summary>
		/// Event-driven calls pass no parent status; only the full ship spawn links progress to a
		/// parent.
		/// </summary>
		private LoadingStatus SpawnResearchCenter(LoadingStatus parentLoadingStatus = null) {
			return SpawnCompanionShip(parentLoadingStatus, GameContainer.Player.SelectedShip.ResearchCenter, shipConfig.ResearchCenterSlot, 
									  (SpawnedObjectInfo so) => { rcSO = so; });
		}

		private LoadingStatus SpawnCrewQuarters(LoadingStatus parentLoadingStatus = null) {
			return SpawnCompanionShip(parentLoadingStatus, GameContainer.Player.SelectedShip.CrewQuarter, shipConfig.CrewQuartersSlot,
									  (SpawnedObjectInfo so) => { cqSO = so; });
		}

		private LoadingStatus SpawnFuelGenerator(LoadingStatus parentLoadingStatus = null) {
			return SpawnCompanionShip(parentLoadingStatus, GameContainer.Player.SelectedShip.FuelGenerator, shipConfig.FuelGeneratorSlot,
									  (SpawnedObjectInfo so) => { fgSO = so; });
		}

		private LoadingStatus SpawnHangar(LoadingStatus parentLoadingStatus = null) {
			return SpawnCompanionShip(parentLoadingStatus, GameContainer.Player.SelectedShip.Hangar, shipConfig.HangarSlot,
									  (SpawnedObjectInfo so) => { hgSO = so; });
		}

		private LoadingStatus SpawnWarehouse(LoadingStatus parentLoadingStatus = null) {
			return SpawnCompanionShip(parentLoadingStatus, GameContainer.Player.SelectedShip.Warehouse, shipConfig.WarehouseSlot,
									  (SpawnedObjectInfo so) => { whSO = so; });
		}

		/// <summary>
		/// A level-0 building that is not under construction has no model, so an already-completed
		/// status is returned and the record field is left unchanged.
		/// </summary>
		private LoadingStatus SpawnCompanionShip(LoadingStatus parentLoadingStatus, Building building, GameObject slot, Action<SpawnedObjectInfo> callback) {
			if (building.CurrentTemplate.Lvl == 0 && !building.IsUnderConstruction) {
				return LoadingStatus.COMPLETED_LOADING_STATUS(string.Empty);
			}

			var loadingStatus = SpawnUnderObject(slot, building.CurrentTemplate.Prefab, (go) => {
				if (callback != null) {
					// The record takes CurrentTemplate's prefab at completion time, which later
					// upgrade comparisons use.
					var so = new SpawnedObjectInfo(go, building.CurrentTemplate.Prefab);
					callback(so);
				}
			});

			if (parentLoadingStatus != null)
				parentLoadingStatus.SetChildLoadingStatus(loadingStatus);

			return loadingStatus;
		}

		/// <summary>
		/// Parents the new instance under the slot before running the optional callback, so
		/// callbacks see it already attached.
		/// </summary>
		private LoadingStatus SpawnUnderObject(GameObject parent, string prefab, Action<GameObject> callback=null) {
			return resources.Instantiate<GameObject>(prefab, (o) => {
				GameObjectUtil.AddChild(parent, o);
				if (callback != null) {
					callback (o);
				}
			});
		}
		#endregion

		/// <summary>
		/// Copying i into index gives each click closure its own slot value instead of the loop's
		/// final value.
		/// </summary>
		private void InitializeShip3dUIHandlers() {
			for (int i = 0; i < shipConfig.CollectorSlots.Length; i++) {
				var csc = shipConfig.CollectorSlots[i];
				int index = i;
				UIEventListener.Get(csc.button.gameObject).onClick += (a) => {
					OnCollectorSlotClicked(index);
				};
			}
			for (int i = 0; i < shipConfig.StorageSlots.Length; i++) {
				var csc = shipConfig.StorageSlots[i];
				int index = i;
				UIEventListener.Get(csc.button.gameObject).onClick += (a) => {
					OnStorageSlotClicked(index);
				};
			}
		}

		/// <summary>
		/// Tapping a slot that holds a collector triggers the HUD's collect action; an empty slot
		/// opens the build view.
		/// </summary>
		private void OnCollectorSlotClicked(int index) {
			var collector = GetCollector(index);
			if (collector != null) {
				mainMenuUIController.GoldCollectorHud(index).OnClick_Collect();
			} else {
				DisplayCollectorUpgradeView(index);
			}
		}

		/// <summary>
		/// Returns early when MechGuiService reports the UI disabled, unless a listener is
		/// registered for this index, in which case the popup still opens.
		/// </summary>
		public void DisplayCollectorUpgradeView(int index) {
			Action callback;
			if (!onCollectorClickedListeners.TryGetValue(index, out callback) && !MechGuiService.IsUiEnabled) {
				return;
				
			}
			var ship = GameContainer.Player.SelectedShip;
			var collector = GetCollector(index);
			if (collector != null) {
				popupService.DisplayShipFacilityDetailsPopup(collector);
			} else {
				var slot = GameContainer.Player.SelectedShip;
				// The predicate keeps only buildings whose collector slot equals the clicked
				// index.
				popupService.DisplayShipFacilityDetailsPopup(BuildingType.GOLD_COLLECTOR, (building) => {
					return slot.GetCollectorSlot(building.UniqueId) == index;
				}, index);
			}
			// The listener is removed before it is invoked, so it fires once, and a listener it
			// registers for the same index is kept.
			if (callback != null) {
				onCollectorClickedListeners.Remove(index);
				callback();
			}
		}

		/// <summary>
		/// Uses the same gate as DisplayCollectorUpgradeView, but an existing storage opens its
		/// details popup directly instead of collecting.
		/// </summary>
		private void OnStorageSlotClicked(int index) {
			Action callback;
			if (!onStorageClickedListeners.TryGetValue(index, out callback) && !MechGuiService.IsUiEnabled) {
				return;
			}
			var storage = GetStorage(index);
			if (storage != null) {
				popupService.DisplayShipFacilityDetailsPopup(storage);
			}
			else {
				var slot = GameContainer.Player.SelectedShip;
				// The predicate keeps only buildings whose storage slot equals the clicked index.
				popupService.DisplayShipFacilityDetailsPopup(BuildingType.GOLD_STORAGE, (building) => {
					return slot.GetStorageSlot(building.UniqueId) == index;
				}, index);
			}

			if (callback != null) {
				onStorageClickedListeners.Remove(index);
				callback();
			}
		}

		/// <summary>
		/// Returns null for an empty slot, which the click handlers use to choose between the
		/// existing-facility popup and the build popup.
		/// </summary>
		private GoldCollector GetCollector(int index) {
			if (GameContainer.Player.SelectedShip.GoldCollectors.ContainsKey(index)) {
				return GameContainer.Player.SelectedShip.GoldCollectors[index];
			}
			return null;
		}

		private GoldStorage GetStorage(int index) {
			if (GameContainer.Player.SelectedShip.GoldStorages.ContainsKey(index)) {
				return GameContainer.Player.SelectedShip.GoldStorages[index];
			}
			return null;
		}

		#region inner classes

		/// <summary>
		/// Pairs a spawned instance with the prefab path it was created from, so handlers can tell
		/// whether a template change needs a new model.
		/// </summary>
		private class SpawnedObjectInfo {
			public GameObject go;
			public string prefab;

			public SpawnedObjectInfo(GameObject go, string prefab) {
				this.go = go;
				this.prefab = prefab;
			}
		}
		#endregion
		#endregion
	}
}
