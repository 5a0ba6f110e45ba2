/*
 * Connects to Tapjoy outside the editor and reports two actions. One is sent on each step event of
 * TUTORIAL_05, and the other when the player's first ship finishes upgrading to level 3. The
 * Tapjoy user ID is set once, from the first player info packet received outside the editor.
 */
using Mech;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.Tutorial;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using Toolbox.Util;
using UnityEngine;

public class TapjoyService : InitializeDependency
{
    private const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
    private const string TAPJOY_SECRET_KEY = "YOUR_TAPJOY_SECRET_KEY";

    private const string TJC_INSTALL_APPLICATION_AND_COMPLETE_THE_TUTORIAL = "YOUR_TAPJOY_ACTION_ID_TUTORIAL";
    private const string TJC_RECONNECT_UPGRADE_SHIP_TO_3 = "YOUR_TAPJOY_ACTION_ID_SHIP_UPGRADE";

    [Inject]
    private TaskManager taskManager;

    [Inject]
    private TutorialService tutorialService;

    [Inject]
    private GlobalEventDispatcher ged;
    
    private bool hasSetUserId = false;

    public void Initialize()
    {
        if (!PlatformUtil.IsRunningEditor())
        {
            // The connect request is queued through the task manager rather than called directly.
            taskManager.AddTask(() => TapjoyPlugin.RequestTapjoyConnect(TAPJOY_APP_ID, TAPJOY_SECRET_KEY), 0L);

            // Registered only outside the editor, so editor runs report no actions.
            RegisterCallbacks();
        }
    }

    private void RegisterCallbacks()
    {
        TapjoyPlugin.connectCallSucceeded += () =>
        {
            Debug.Log("Successfully connected to Tapjoy!");
        };

        TapjoyPlugin.connectCallFailed += () =>
        {
            Debug.Log("Failed to connect to Tapjoy!");
        };

        tutorialService.OnTutorialStep += OnTutorialStep;
        ged.OnShipUpgradeFinished += OnShipUpgradeFinished;
    }

    private void OnTutorialStep(TutorialKey key, int step)
    {
        // Fires on every step event for this key, so the action can be reported more than once.
        if (key == TutorialKey.TUTORIAL_05)
        {
            TapjoyPlugin.ActionComplete(TJC_INSTALL_APPLICATION_AND_COMPLETE_THE_TUTORIAL);
        }
    }

    private void OnShipUpgradeFinished(Ship ship)
    {
        // Only the ship at index 0, and only at exactly level 3.
        if (GameContainer.Player.GetShipIndex(ship.UniqueId) == 0 && ship.Template.Lvl == 3)
        {
            TapjoyPlugin.ActionComplete(TJC_RECONNECT_UPGRADE_SHIP_TO_3);
        }
    }
    
    [PacketListener]
    private void OnReceivedPlayerInfo(PlayerInfoPacket playerInfoPacket)
    {
        // The flag means only the first packet sets the ID. Later packets are ignored even when
        // their player ID differs.
        if (!PlatformUtil.IsRunningEditor() && !hasSetUserId)
        {
            hasSetUserId = true;
            TapjoyPlugin.SetUserID(playerInfoPacket.playerOid.ToString());
        }
    }
}
