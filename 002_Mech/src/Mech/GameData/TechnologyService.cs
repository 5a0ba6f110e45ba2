/*
 * Sends technology purchase requests to the server and applies the server's replies to the local
 * ship model. A successful buy first reads the technology's previous template, then stores the new
 * one in the ship's technology dictionary and hands the ship, old template and new template to the
 * dispatcher's UpdatedTechnology. UpdateMechStats is subscribed to OnUpdatedTechnology in
 * Initialize and takes that same triple, moving each mech on the ship from the old modifiers to
 * the new ones. A successful reset ends every stored technology's modifiers on the selected ship's
 * mechs and clears the dictionary before signalling the tree reset.
 */
using Mech.Model.MechParts;
using Mech.Model.Ship;
using Mech.Model.Ship.Technology;
using Mech.Network.Packets;
using Mech.StaticData;
using Mech.UI.Localization;
using Mech.UI.Popup;
using ToolboxScripts.UI;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;

namespace Mech.GameData
{
	public class TechnologyService : InitializeDependency
	{
		[Inject]
		private Connection connection;

		[Inject]
		private MechPopupService popupService;

		[Inject]
		private GlobalEventDispatcher ged;

		[Inject]
		private StaticDataLoader sdl;

		[Inject]
		private MechPopupService mechPopupService;

		public void Initialize()
		{
			ged.OnUpdatedTechnology += UpdateMechStats;
		}

		public void ResearchTechnology(int technologyId, long shipOid)
		{
			var packet = new CM_BUY_TECHNOLOGY();
			packet.shipOid = shipOid;
			packet.technologyId = technologyId;
			connection.SendPacket(packet);
		}

		[PacketListener]
		private void OnResetTechnologyTree(SM_RESET_TECHNOLOGIES packet)
		{
			switch (packet.result)
			{
				case TechnologyResetResult.ERROR:
					mechPopupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.LBL_RESET_TREE_ERROR));
					break;

				case TechnologyResetResult.OK:
					mechPopupService.DisplayInformationPoup(new LocalizedMessage(LocalizedString.LBL_RESET_TECH_TREE_SUCCESS));
					// Resets the player's selected ship, not a ship named by the packet, and must
					// run before the tree-reset signal so listeners see an empty technology
					// dictionary.
					ResetTechnologyModifiers(GameContainer.Player.SelectedShip);
					ged.ResetTechnologyTree();
					break;
			}
		}

		[PacketListener]
		private void On_SM_BUY_TECHNOLOGY(SM_BUY_TECHNOLOGY packet)
		{
			switch (packet.result)
			{
				case TechnologyBuyResult.SUCCESS:
					int technologyId = packet.technology.technologyId;
					int techLvl = packet.technology.lvl;

					Ship ship = GameContainer.Player.GetShip(packet.shipOid);
					TechnologyTemplate template = sdl.DATA.TechnologyData.GetTechnologyTemplate(technologyId, techLvl);
					TechnologyTemplate oldTemplate = null;
					// On the first purchase of a technology, TryGetValue finds nothing and
					// oldTemplate stays null, and that null is what gets passed on.
					ship.ShipTechnologies.Technologies.TryGetValue(technologyId, out oldTemplate);
					// The old template is read before this overwrite so its modifiers can still be
					// ended afterwards.
					ship.ShipTechnologies.Technologies[technologyId] = template;
					ged.UpdatedTechnology(ship, oldTemplate, template);
					break;
				case TechnologyBuyResult.NOT_ENOUGH_BUILD_TECH:
				case TechnologyBuyResult.NOT_ENOUGH_GOLD:
				case TechnologyBuyResult.OTHER:
				default:
					// packet.result is concatenated as its enum name, for example "reason:
					// NOT_ENOUGH_GOLD".
					popupService.DisplayErrorPopupController("Couldn't buy technology " + packet.technology.technologyId + " reason: "
					                                         + packet.result, null);
					break;
			}
		}

		private void UpdateMechStats(Ship ship, TechnologyTemplate oldTech, TechnologyTemplate newTech)
		{
			foreach (PlayerMech mech in ship.Mechs.Values)
			{
				// Old modifiers are ended before the new ones are applied, so a level-up replaces
				// the previous level's bonuses instead of stacking on them.
				mech.MechStats.EndStatModifiers(oldTech);
				mech.MechStats.ApplyStatModifiers(newTech, newTech.MechModifiers);
			}
		}

		private void ResetTechnologyModifiers(Ship ship)
		{
			// Every stored template's modifiers are ended on every mech before the dictionary is
			// cleared; clearing first would leave those modifiers applied with no template to end
			// them from.
			foreach (TechnologyTemplate t in ship.ShipTechnologies.Technologies.Values)
			{
				foreach (PlayerMech mech in ship.Mechs.Values)
				{
					mech.MechStats.EndStatModifiers(t);
				}
			}
			ship.ShipTechnologies.Technologies.Clear();
		}
	}
}
