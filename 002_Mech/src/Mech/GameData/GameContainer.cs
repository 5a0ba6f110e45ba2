/*
 * A scene MonoBehaviour plus static fields that hold the game's shared state: client config, game
 * state info, player, profile, battle state and static data. Awake renames the object so the
 * static Instance lookup can find it by name, reads the build type and version, and then runs the
 * callbacks queued through ExecuteWhenInitialized. Start later runs the callbacks queued through
 * ExecuteWhenStarted. Unity calls Awake before Start, so initialized callbacks run before started
 * ones.
 */
using Mech.Battle;
using Mech.GameState;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Util;
using System;
using Mech.Config;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Toolbox.Util;
using UnityEngine;
using Mech.Model.Player;


namespace Mech.GameData
{
    public class GameContainer : MonoBehaviour
    {
        private const string CLIENT_VERSION_PATH = "BuildInfo/client_version";
        public const string GAME_CONTAINER_INSTANCE_NAME = "_GameContainer";
		#region static

		/// <summary>
		/// Created when the type is initialized and shared by every service; ClientConfigManager
		/// fills it.
		/// </summary>
		public static readonly ClientConfig ClientConfig = new ClientConfig();
	    public static readonly GameStateInfo GameStateInfo = new GameStateInfo();
        public static PlayerProfile CurrentProfile;

        public static Model.Player.Player Player;
        public static BattleState BattleState;
        public static StaticData.StaticData StaticData;

        public static string GcmRegistrationId;


        #endregion

		#region MechConfig object and proxy getter

        public MechConfig MechConfig;
        public GA_SystemTracker GameAnalyticsObject;

        /// <summary>
        /// Resolves Instance on each access; the GameObject must exist and carry this component.
        /// </summary>
        public static MechConfig Config { get { return Instance.MechConfig; } }
		public static GA_SystemTracker GAObject { get { return Instance.GameAnalyticsObject; } }

		#endregion

		private static GameContainer instance = null;
        private static Action OnInitialized;
	    public static bool Initialized;
		private static GameContainer Instance
		{
			get
			{
			    // The instance field is never assigned here, so each access falls back to finding
			    // the object by the name set in Awake.
			    return instance ?? GameObject.Find(GAME_CONTAINER_INSTANCE_NAME).GetComponent<GameContainer>();
			}
		}

        void Awake()
        {
            name = GAME_CONTAINER_INSTANCE_NAME;
            SetupClientVersion();
            
            // Set before the callbacks run, so a callback that calls ExecuteWhenInitialized runs
            // its action at once instead of queuing it.
            Initialized = true;
            if (OnInitialized != null)
            {
                OnInitialized();
            }
        }

        private static Action OnStart;
        private static bool started;
        void Start()
        {
            if (OnStart != null)
            {
                OnStart();
            }
            started = true;
        }

       
        private void SetupClientVersion()
        {
            // The editor build reads no version file; only BuildType is set there.
            if (PlatformUtil.IsRunningEditor())
            {
                Config.BuildType = BuildType.EDITOR;
            }
            else
            {
                var clientVersionTextAsset = (TextAsset)Resources.Load(CLIENT_VERSION_PATH, typeof(TextAsset));
                // Expected form is "<BuildType>_<number>", for example "EDITOR_12", which gives
                // BuildType.EDITOR and ClientVersion 12; any parts after the second are ignored.
                string[] rawVersion = clientVersionTextAsset.text.Split('_');
                Debug.Log("Loaded client info: " + clientVersionTextAsset.text);
                // Enum.Parse throws if the first part is not a BuildType member name, and
                // int.Parse throws if the second is not a number.
                Config.BuildType = (BuildType)Enum.Parse(typeof(BuildType), rawVersion[0]);
                Config.ClientVersion = int.Parse(rawVersion[1]);
            }
        }

        public static void ExecuteWhenInitialized(Action actionToExecute)
        {
            if (Initialized)
            {
                actionToExecute();
            }
            else
            {
                // Queued callbacks run once, from Awake.
                OnInitialized += actionToExecute;
            }
        }
        
        // If the code is to be executed after the initialization of all component use this instead.
        public static void ExecuteWhenStarted(Action action)
        {
            if (started)
            {
                action();
            }
            else
            {
                OnStart += action;
            }
        }

        #region Battle State
        /// <summary>
        /// Replaces any existing battle state with a new one for the given type.
        /// </summary>
        public static void InitializeBattleState(BattleType battleType)
        {
            BattleState = new BattleState(battleType);
        }

        public static void ClearBattleState()
        {
            BattleState = null;
        }
        #endregion

        #region Find stuff
        /// <summary>
        /// Searches linearly through all ships and their collectors and returns the first match on
        /// UniqueId, or null if there is no player or no match.
        /// </summary>
        internal static GoldCollector FindGoldCollector(long collectorOid)
        {
            if (Player == null)
            {
                return null;
            }
            foreach (Model.Ship.Ship ship in Player.Ships)
            {
                foreach (var goldCollector in ship.GoldCollectors.Values)
                {
                    if (goldCollector.UniqueId == collectorOid)
                    {
                        return goldCollector;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The same search as FindGoldCollector, over each ship's GoldStorages.
        /// </summary>
        internal static GoldStorage FindGoldStorage(long storageOid)
        {
            if (Player == null)
            {
                return null;
            }
            foreach (Model.Ship.Ship ship in Player.Ships)
            {
                foreach (GoldStorage goldStorage in ship.GoldStorages.Values)
                {
                    if (goldStorage.UniqueId == storageOid)
                    {
                        return goldStorage;
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
