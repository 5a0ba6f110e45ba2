using Mech.Network.Packets;
using Mech.UI.Popup;
using Toolbox.DependencyInjection;
using Toolbox.Network.Packets;
using UnityEngine;
namespace Mech.GameData.Manager
{
    public class DailyRewardsService
    {
        [Inject]
        private MechPopupService PopupService;

        [PacketListener]
        void OnGameInitialized(SM_GAME_INITIALIZED packet)
        {
            int numberOfLogins = GameContainer.Player.ConsecutiveLogins;
			
			// When the player has logged in the same amount of times as logins as are saved on this device, do nothing
            // otherwise, if this is deemed a new day and present the number of logins to the rewards screen.
	        if (numberOfLogins != PlayerPrefs.GetInt("consecutive_logins", -1))
	        {
		        PlayerPrefs.SetInt("consecutive_logins", numberOfLogins);
		        PopupService.DisplayDailyRewardsPopup(numberOfLogins);
	        }
        }

    }
}
