/*
 * Turns UI view activations into menu-change analytics. Initialize subscribes to the GUI service
 * and to the application-quit event; after that, each enabled view whose path is in a fixed set is
 * reported with the previously logged path and the seconds since the last logged change. On quit,
 * the last logged path is reported as the exit menu. Views outside the set are ignored and do not
 * reset the timer.
 */
using System;
using System.Collections.Generic;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Unity;

namespace Mech.Analytics
{
    public class MenuAnalyticsService : InitializeDependency
    {
        [Inject] private MechGuiService mechGuiService;
        [Inject] private MechAnalyticsService mechAnalyticsService;
        [Inject] private MonoBehaviourWrapper monoBehaviourWrapper;

        /// <summary>
        /// Holds exact view file paths; lookups use the HashSet default comparer, which is an
        /// ordinal, case-sensitive string match.
        /// </summary>
        private readonly HashSet<string> viewsToLog;
        private string currentMenuInView;
        /// <summary>
        /// Set when the service is initialized, so the first reported duration is measured from
        /// startup.
        /// </summary>
        private DateTime lastMenuChangeTime;

        public MenuAnalyticsService()
        {
            viewsToLog = new HashSet<string>
            {
                "Login/LoginUI2D",
                "MainMenu/MainMenuUI2D",
                "Battle/BattleMechSelectionUI2D",
                "Shop/ShopPanelUI2D",
                "Shop/PartsShopPanelUI2D",
                "Battle/PvPBattleUI2D",
                "GalacticWar/GalacticWarUI2D",
                "Hangar/HangarUI2D",
                "MainMenu/AllyEntry",
                "MainMenu/RcTechnologyEntry"
            };
        }

        public void Initialize()
        {
            lastMenuChangeTime = DateTime.Now;
            mechGuiService.OnUIEnabled += OnUIEnabled;
            monoBehaviourWrapper.OnApplicationQuitEvent += OnApplicationQuit;
        }

        private void OnUIEnabled(ViewController viewController)
        {
            if (viewsToLog.Contains(viewController.ViewFilePath))
            {
                // Example: if the first logged view is the main menu, enabled 12.5 seconds after
                // Initialize, this sends LogMenuChange(null, "MainMenu/MainMenuUI2D", 12.5).
                mechAnalyticsService.LogMenuChange(currentMenuInView, viewController.ViewFilePath, (float)(DateTime.Now - lastMenuChangeTime).TotalSeconds);
                lastMenuChangeTime = DateTime.Now;
                currentMenuInView = viewController.ViewFilePath;
            }
        }

        private void OnApplicationQuit()
        {
            mechAnalyticsService.LogExitMenuInfo(currentMenuInView);
        }
    }
}
