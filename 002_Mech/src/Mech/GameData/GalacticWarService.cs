/*
 * Sends the player's galactic-war actions to the server: joining, landing on or leaving a planet,
 * starting a battle and reporting a minigame score. Battle checks locally first, so a request that
 * cannot go ahead shows a popup instead of being sent.
 */
using Mech.Config;
using Mech.Network.Packets;
using Mech.UI.Localization;
using Mech.UI.Popup;
using ToolboxScripts.UI;
using Mech.Shutdown;
using Toolbox.DependencyInjection;
using Toolbox.Network;

namespace Mech.GameData
{
    public class GalacticWarService
    {
        [Inject]
        private Connection connection;
        
        [Inject]
        private MechPopupService popupService;

        [Inject]
        private ShutdownService shutdownService;

        internal void JoinGalacticWar(bool silent)
        {
            // A silent join leaves JoinGalacticWarRequested unchanged; only a non-silent join sets
            // it.
            if (!silent)
            {
                GameContainer.Player.JoinGalacticWarRequested = true;
            }

            connection.SendPacket(new CM_JOIN_GALACTIC_WAR());
        }

        internal void LandOnPlanet(long shipOid, int planetId)
        {
            connection.SendPacket(new CM_LAND_ON_PLANET
            {
                shipOid = shipOid,
                planetId = planetId
            });
        }

        internal void LeftPlanet(long shipOid)
        {
            // Leaving is sent as a landing on planet id 0.
            LandOnPlanet(shipOid, 0);
        }

        internal void Battle(long shipOid)
        {
            // During shutdown the battle is refused before the fuel check, so no refuel popup
            // appears.
            if (shutdownService.IsShuttingDown)
            {
                popupService.DisplayErrorPopupController(new LocalizedMessage(LocalizedString.LBL_SERVER_SHUTDOWN), null);
                return;
            }

            // Fuel must be at least MECH_FIGHT_COST_FUEL: with a cost of 5, fuel 4 opens the
            // refuel popup and fuel 5 sends the request.
            if (GameContainer.Player.SelectedShip.Fuel < GameContainer.ClientConfig.Get<int>(ClientConfigKey.MECH_FIGHT_COST_FUEL))
            {
                popupService.DisplayRefuelPopup(true);
            }
            else
            {
                connection.SendPacket(new CM_REQUEST_BATTLE
                {
                    shipOid = shipOid
                });
            }
        }

        internal void SendMinigameScore(long shipOid, int score)
        {
            connection.SendPacket(new CM_REQUEST_MINIGAME_REWARD
            {
                shipOid = shipOid,
                score = score
            });
        }
    }
}
