/*
 * Empty public class in the Player namespace with only a parameterless constructor; it holds no
 * state and no behavior.
 */
using Toolbox.Network;
using Mech.GameData;
using Mech.Model.Allies;
using Mech.Model.Player.Settings;
using Mech.Facebook;
using Mech.Model.Inventory;
using Mech.Model.Mailbox;
using Mech.Model.Achievements;
using Mech.Model.Ship;
using Mech.StaticData;

namespace Mech.Model.Player
{
	public class TestPlayerNamespaceClass
	{
		public TestPlayerNamespaceClass ()
		{
		}
	}
}
