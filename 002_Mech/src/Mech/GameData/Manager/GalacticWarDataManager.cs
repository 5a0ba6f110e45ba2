/*
 * Applies the server's galactic war packets to the player's model and reports outcomes through
 * popups. The war info packet builds a new GalacticWar whose planets are keyed by planet id and
 * then linked to their neighbours. Planet update and planet-finished packets look planets up in
 * that collection, so they rely on the war already having been set. A successful battle request
 * either sends a minigame score or puts the selected ship into a pending PvP battle and switches
 * scene. The two finish packets compare the victorious side with the player's side to pick the
 * result shown.
 */
using System.Collections.Generic;
using Mech.Network.Packets;
using Toolbox.Network;
using Mech.UI.Popup;
using Mech.Battle;
using Assets.Scripts.Mech.Model.Galaxy;
using Toolbox.Network.Packets;
using Mech.SceneControllers;
using Mech.StaticData;
using UnityEngine;
using Toolbox.DependencyInjection;
using Mech.Facebook;
using Mech.SocialPlatforms.Facebook.OpenGraph;
using Toolbox.UI;

namespace Mech.GameData.Manager {
    class GalacticWarDataManager  {
        [Inject]
        private GlobalEventDispatcher ged;
        [Inject]
        private MechPopupService popupService;
        [Inject]
        private Connection connection;
        [Inject]
        private GalacticWarService gwService;
        [Inject]
        private MechGuiService guiService;
        [Inject]
        private StaticDataLoader sdl;
         [Inject]
        private FacebookService facebookService;
        [Inject]
        private MechScenesManager scenesManager;

		[PacketListener]
		private void On_SM_GALACTIC_WAR_INFO(SM_GALACTIC_WAR_INFO packet) { 
			// CreatePlanets builds every planet and links connections before the war is
			// constructed, so the war's planets are already complete when listeners hear
			// GalacticChanged.
			GalacticWar galacticWar = new GalacticWar(packet.galacticWarOid, packet.startTime, packet.endTime, packet.side, packet.joinPenaltyEndTime, CreatePlanets(packet.planets));
			GameContainer.Player.GalacticWar = galacticWar;
			ged.GalacticChanged ();
		}

		[PacketListener]
		private void On_PlanetUpdate(PlanetUpdatePacket packet) {
			// The dictionary-style lookup by planetId needs the war from On_SM_GALACTIC_WAR_INFO
			// to be present and to contain that planet.
			Planet planet = GameContainer.Player.GalacticWar.Planets [packet.planetId];
			planet.Status = packet.planetStatus;
			planet.OwnedBy = packet.ownedBy;
			planet.StartTime = packet.startTime;
			planet.EndTime = packet.endTime;
			planet.FactionAPoints = packet.factionAPoints;
			planet.FactionBPoints = packet.factionBPoints;

			// The event is raised only after all fields are written, so listeners see the status,
			// owner, times and both point totals together.
			ged.PlanetChanged (planet);
		}

		[PacketListener]
		private void On_SM_REQUEST_BATTLE_RESPONSE(SM_REQUEST_BATTLE_RESPONSE packet) {
			Debug.Log(string.Format("On_SM_REQUEST_BATTLE_RESPONSE {0} {1}",packet.response, packet.battleType));
			// Only SUCCESS goes on to look at the battle type; any other response shows an error
			// popup with the enum name.
			switch (packet.response) {
				case BattleResponse.SUCCESS: {
					switch (packet.battleType) {
						// A successful treasure request takes no action here.
						case BattleType.TREASURE: 
							break;
						case BattleType.MINIGAME: 
							Debug.Log("Sending score " + 400);
							gwService.SendMinigameScore(GameContainer.Player.SelectedShip.UniqueId, 400);
							break;
						case BattleType.SKIRMISH:
						case BattleType.BASE_ASSAULT:
						case BattleType.BASE_ASSAULT_REVENGE:
						case BattleType.FRIENDLY_PVP:
						case BattleType.ALLY_COMPETITION_PVP:
							// The ship is marked as pending PvP and the battle state set up before
							// the scene switch, so the engage scene starts with both in place.
							GameContainer.Player.SelectedShip.PendingPvp = true;
							GameContainer.InitializeBattleState(packet.battleType);
							Planet planet = GameContainer.Player.SelectedShip.CurrentPlanet;
							// When the ship has no current planet the environment id falls back to
							// 1; otherwise the planet template's EnvironmentId is used.
							var planetTemplateId = planet == null? 1 : planet.Template.EnvironmentId;
							scenesManager.SwithToEnemyEngageScene(planetTemplateId);
							break;
						default: 
							// Any battle type not listed above, on a successful response, is shown
							// as an error with the type's name.
							popupService.DisplayErrorPopupController(packet.battleType.ToString());
							break;
					}
					break;
				}
				default: 
					popupService.DisplayErrorPopupController(packet.response.ToString());
					break;
			}

		}

		[PacketListener]
		private void On_SM_TREASURE_RESULT(SM_TREASURE_RESULT packet) { 
			popupService.DisplayInformationPoup (string.Format ("You got a treasure {0} {1}", packet.reward.rewardType, packet.reward.rewardAmount));
		}

		[PacketListener]
		private void On_SM_MINIGAME_RESULT(SM_MINIGAME_RESULT packet) { 
			popupService.DisplayInformationPoup (string.Format ("Minigame reward itemId={0}, reward_type={1}, amount={2}", packet.rewardItemId, packet.rewardInfo.rewardType, packet.rewardInfo.rewardAmount));
		}

		[PacketListener]
		private void On_SM_WAR_OVER_PLANET_FINISHED(SM_WAR_OVER_PLANET_FINISHED packet) { 
			Planet planet = GameContainer.Player.GalacticWar.Planets [packet.planetId];
			bool won = GameContainer.Player.GalacticWar.Side == packet.victoriousSide;
			// OwnedBy is read from the local model, so this uses the ownership last applied to the
			// planet, not a value carried by this packet.
			bool stayed = (planet.OwnedBy == GameContainer.Player.GalacticWar.Side);
			// Won and still owned by the player's side gives DEFENDED, won and not owned gives
			// CONQUERED, lost and owned gives LOST, lost and not owned gives ATTACK_FAILED.
			PlanetResultPopup.State state = won? (stayed ? PlanetResultPopup.State.DEFENDED : PlanetResultPopup.State.CONQUERED) : (stayed? PlanetResultPopup.State.LOST : PlanetResultPopup.State.ATTACK_FAILED);
			popupService.DisplayPlanetResult(planet, packet.neutralized, state, packet.rank);

			// The conquer action is published only for a CONQUERED result with a rank above 0.
			if (packet.rank > 0 && state == PlanetResultPopup.State.CONQUERED) {
				facebookService.PublishOpenGraphAction(FbOpenGraphAction.CreateConquerPlanet(planet.Template));
			}
		}

		[PacketListener]
		private void On_SM_GALAXY_WAR_FINISHED(SM_GALAXY_WAR_FINISHED packet) {
			
			// A victorious side of 0 gives TIE whatever the player's side is; a match with the
			// player's side gives WIN, anything else LOST.
			WarResultPopupController.Result result = packet.victoriousSide == 0? WarResultPopupController.Result.TIE: (packet.victoriousSide == GameContainer.Player.GalacticWar.Side? WarResultPopupController.Result.WIN: WarResultPopupController.Result.LOST);

			popupService.DisplayWarResult(result, packet.ranking);

		}


        /// <summary>
        /// Two passes over the packets: all planets are created first so the linking pass can find
        /// every neighbour. A repeated planet id keeps the last packet's planet.
        /// </summary>
        private Dictionary<int, Planet> CreatePlanets(IEnumerable<PlanetInfoPacket> planetsInfoPackets) {
			Dictionary<int, Planet> planets = new Dictionary<int, Planet> ();
			foreach (PlanetInfoPacket info in planetsInfoPackets) {
				planets [info.planetId] = CreatePlanet (info);
			}

			linkConnections (planets, planetsInfoPackets);

			return planets;
		}

		private Planet CreatePlanet(PlanetInfoPacket info) {
            // Indexes the static planet data by the packet's templateId to get the planet's
            // template.
            PlanetTemplate planetTemplate = sdl.DATA.PlanetData.PlanetList[info.templateId];
			Planet planet = new Planet (info.planetId, planetTemplate, info.hq, info.planetStatus, info.ownedBy, info.startTime, info.endTime, info.factionAPoints, info.factionBPoints, new Vector2(info.planetXPos, info.planetYPos));

			return planet;
		}

		private void linkConnections(Dictionary<int, Planet> planets, IEnumerable<PlanetInfoPacket> planetsInfoPackets) {
			foreach (PlanetInfoPacket packet in planetsInfoPackets) {
				Planet planet = planets[packet.planetId];
				foreach (int cId in packet.connectedPlanetIds) {
					// A connected id with no planet in the dictionary throws KeyNotFoundException.
					// Links are added only in the direction each packet lists, so two-way links
					// need both packets to name each other.
					planet.ConnectedPlanets.Add(planets[cId]);	
				}
			}
		}		
    }
}
