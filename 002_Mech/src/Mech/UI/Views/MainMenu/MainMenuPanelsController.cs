/*
 * Sequences the slide-in and slide-out tweens of the main menu panels in 0.5 second steps, so that
 * a panel delayed by a border moves apart from the panel on that border. Each public entry point
 * first hides the visible panels that are not shown by default, then hides or shows the rest in
 * phases whose delays add up, and can queue a callback on the task manager for when the last phase
 * should be done. ShowPanel maps a type to its tween and writes the new state into
 * panelsVisibility, which every later decision in these methods reads.
 */
using System.Collections.Generic;
using Mech.GameData;
using Mech.Model.Ship;
using Mech.SceneControllers;
using Mech.UI.Views.PanelControls;
using Toolbox.Util;

namespace Mech.UI.Views.MainMenu
{
	// responsible for hndling show/hide animations and delays
    public class MainMenuPanelsController : PanelsController<MainMenuPanelType>
    {
        public MainMenuPanelsController(UIView view, TaskManager taskManager) : base(view, taskManager)
        {
        }

        /// <summary>
        /// Hides every visible panel except TOP at once, with no staggering; the callback waits 0.5
        /// s if anything was hidden, otherwise it is queued with a 0 ms delay.
        /// </summary>
        public void HideAllPanelsButTop(System.Action callback)
        {
            float delayTime = 0f;

            foreach (PanelType type in types)
            {
                if (panelsVisibility[type] && type != MainMenuPanelType.TOP)
                {
                    ShowPanel(type, false, 0);
                    delayTime = 0.5f;
                }
            }

            if (callback != null)
            {
                taskManager.AddTask(callback, (long)(1000f * delayTime));
            }
        }

	    /// <summary>
	    /// Toggles the ship menu: while SHIP_MENU is visible the default layout is restored,
	    /// otherwise it is opened and the panels it displaces are hidden.
	    /// </summary>
	    public void SwitchShipMenu()
	    {
		    if (panelsVisibility[MainMenuPanelType.SHIP_MENU])
		    {
				ShowDefaultMainMenu();
		    }
		    else
		    {
				ShowAdditionalPanelAndHideOthers(MainMenuPanelType.SHIP_MENU);
		    }
	    }

        /// <summary>
        /// Hides in three phases: non-default panels at 0, then panels delayed by a border, then
        /// the rest. Example from the default layout: TOP_SHIP hides at 0 and records TOP, RIGHT
        /// and BOTTOM hide at 0 since their borders were not recorded, and the callback fires after
        /// 0 + 0 + 0.5 = 0.5 s.
        /// </summary>
        public void HideAllPanels(System.Action callback = null)
        {
            float delayTime = 0f;

            // hide all non default panels
            foreach (MainMenuPanelType type in types)
            {
                if (!type.IsActiveByDefault() && panelsVisibility[type])
                {
                    ShowPanel(type, false, 0);
                    delayTime = 0.5f;
                }
            }

            // hide panels that are delayed by another
            HashSet<PanelBorder> hiddenBorders = new HashSet<PanelBorder>();
            foreach (MainMenuPanelType type in types)
            {
                if (panelsVisibility[type] && type.DelayedByBorder() != PanelBorder.NONE)
                {
                    ShowPanel(type, false, delayTime);
                    hiddenBorders.Add(type.DelayedByBorder());
                }
            }

            float delayTime2 = 0;
            float delayTime3 = 0;
            // hide the rest
            foreach (MainMenuPanelType type in types)
            {
                if (panelsVisibility[type] && type.DelayedByBorder() == PanelBorder.NONE)
                {
                    float delay2 = 0;
                    // A panel whose own border was recorded in phase two waits a further 0.5 s, so
                    // it moves after the panel delayed by it.
                    if (hiddenBorders.Contains(type.GetBorder()))
                    {
                        delay2 = 0.5f;
                        delayTime2 = 0.5f;
                    }

                    ShowPanel(type, false, delayTime + delay2);
                    delayTime3 = 0.5f;
                }
            }

            if (callback != null)
            {
                // The callback delay is the sum of the three phase delays in seconds, converted to
                // milliseconds, so it ranges from 0 to 1500 ms.
                taskManager.AddTask(callback, (long)(1000f * (delayTime + delayTime2 + delayTime3)));
            }
        }

        /// <summary>
        /// Restores the default layout. Example with the ship menu open and TOP_SHIP, RIGHT and
        /// BOTTOM hidden: SHIP_MENU slides out at 0, RIGHT and BOTTOM slide in at 0.5, and TOP_SHIP
        /// also slides in at 0.5 because TOP was already visible and so was not recorded.
        /// </summary>
        public void ShowDefaultMainMenu()
        {
            float delayTime = 0f;

            // hide all non default panels
            foreach (MainMenuPanelType type in types)
            {
                if (!type.IsActiveByDefault() && panelsVisibility[type])
                {
                    ShowPanel(type, false, 0);
                    delayTime = 0.5f;
                }
            }

            // show all default panels

            // show first panel with borders
            HashSet<PanelBorder> hiddenBorders = new HashSet<PanelBorder>();
            foreach (MainMenuPanelType type in types)
            {
                if (type.IsActiveByDefault() && !panelsVisibility[type] && type.GetBorder() != PanelBorder.NONE)
                {
                    hiddenBorders.Add(type.GetBorder());
                    ShowPanel(type, true, delayTime);
                }
            }
            // show second panels with borders
            foreach (MainMenuPanelType type in types)
            {
                if (type.IsActiveByDefault() && !panelsVisibility[type] && type.GetBorder() == PanelBorder.NONE)
                {
                    // The extra 0.5 s applies only when the panel's delaying border was slid in by
                    // the loop above, so it appears after that border panel.
                    float delay = hiddenBorders.Contains(type.DelayedByBorder()) ? 0.5f : 0;
                    ShowPanel(type, true, delayTime + delay);
                }
            }
        }

        /// <summary>
        /// Same three-phase hide as HideAllPanels, limited to the type's PanelsToHide, after which
        /// the type itself is shown. Example opening SHIP_MENU from the default layout: TOP_SHIP
        /// hides at 0 and records TOP, RIGHT and BOTTOM hide at 0, and SHIP_MENU and the callback
        /// follow at 0.5 s.
        /// </summary>
        protected void ShowAdditionalPanelAndHideOthers(PanelType type, System.Action callback = null)
        {
            float delayTime = 0;

            // hide all non default panels
            foreach (PanelType t in types)
            {
                if (!t.IsActiveByDefault() && panelsVisibility[t])
                {
                    ShowPanel(t, false, 0);
                    delayTime = 0.5f;
                }
            }

            // hide panels that are delayed by another
            HashSet<PanelBorder> hiddenBorders = new HashSet<PanelBorder>();
            foreach (PanelType pt in type.PanelsToHide)
            {
                if (panelsVisibility[pt] && pt.DelayedByBorder() != PanelBorder.NONE)
                {
                    ShowPanel(pt, false, delayTime);
                    hiddenBorders.Add(pt.DelayedByBorder());
                }
            }

            float delayTime2 = 0;
            float delayTime3 = 0;
            // hide the rest
            foreach (PanelType pt in type.PanelsToHide)
            {
                if (panelsVisibility[pt] && pt.DelayedByBorder() == PanelBorder.NONE)
                {
                    float delay2 = 0;
                    if (hiddenBorders.Contains(pt.GetBorder()))
                    {
                        delay2 = 0.5f;
                        delayTime2 = 0.5f;
                    }

                    ShowPanel(pt, false, delayTime + delay2);
                    delayTime3 = 0.5f;
                }
            }

            // show panel to be showed
            ShowPanel(type, true, delayTime + delayTime2 + delayTime3);

            if (callback != null)
            {
                taskManager.AddTask(callback, (long)(1000f * (delayTime + delayTime2 + delayTime3)));
            }
        }

        /// <summary>
        /// Dispatches to the per-panel tween; a type without a branch here gets no tween and its
        /// visibility entry is left as it was.
        /// </summary>
        private void ShowPanel(PanelType type, bool show, float delay = 0)
        {
            if (type == MainMenuPanelType.TOP_SHIP)
            {
                ShowShipPanel(show, delay);
            }
            else if (type == MainMenuPanelType.RIGHT)
            {
                ShowRightPanel(show, delay);
            }
            else if (type == MainMenuPanelType.SHIP_MENU)
            {
                ShowShipMenuPanel(show, delay);
            }
            else if (type == MainMenuPanelType.BOTTOM)
            {
                ShowBottomPanel(show, delay);
            }else if(type == MainMenuPanelType.LEFT_BUTTON)
            {
	            ShowLeftButtonPanel(show, delay);
            }
        }

        private void EnablePanel(PanelType type, bool enable, float delay)
        {
            // enable all panels that are going to be shown
            if (type == MainMenuPanelType.TOP_SHIP)
            {
                EnableDisable(MainMenu2DUIElement.grp_ship_info, enable, delay);
            }
            else if (type == MainMenuPanelType.RIGHT)
            {
                EnableDisable(MainMenu2DUIElement.grp_right, enable, delay);
            }
            else if (type == MainMenuPanelType.SHIP_MENU)
            {
                EnableDisable(MainMenu2DUIElement.grp_ship_menu, enable, delay);
            }
            else if (type == MainMenuPanelType.BOTTOM)
            {
                EnableDisable(MainMenu2DUIElement.grp_bottom, enable, delay);
            }
        }

        private void ShowShipPanel(bool show, float delay = 0)
        {
            // Visibility is recorded before the delayed tween starts, so checks made during the
            // delay already see the target state.
            panelsVisibility[MainMenuPanelType.TOP_SHIP] = show;
			PlayTweenPosition(MainMenu2DUIElement.grp_ship_info, show, delay);
        }

        private void ShowBottomPanel(bool show, float delay = 0)
        {
            panelsVisibility[MainMenuPanelType.BOTTOM] = show;
			PlayTweenPosition(MainMenu2DUIElement.grp_bottom, show, delay);
        }

        private void ShowRightPanel(bool show, float delay = 0)
        {
            panelsVisibility[MainMenuPanelType.RIGHT] = show;
			PlayTweenPosition(MainMenu2DUIElement.grp_right, show, delay);
        }

	    private void ShowLeftButtonPanel(bool show, float delay = 0)
	    {
		    panelsVisibility[MainMenuPanelType.LEFT_BUTTON] = show;
			PlayTweenPosition(MainMenu2DUIElement.btn_ship, show, delay);
	    }

        private void ShowShipMenuPanel(bool show, float delay = 0)
        {
            panelsVisibility[MainMenuPanelType.SHIP_MENU] = show;
			PlayTweenPosition(MainMenu2DUIElement.grp_ship_menu, show, delay);
        	// The collapse icon rotates with the same show flag and delay as the slide, and camera
        	// control is switched off while the menu is open and back on when it closes.
        	PlayTweenRotation(MainMenu2DUIElement.collapse_ship, show, delay);

            // disable camera control
            UI3DCameraControl.Enable(!show);
        }

        /// <summary>
        /// Showing takes effect at once; hiding is queued for the delay plus 0.5 s, so the element
        /// is turned off only after its slide-out tween has had that time to run.
        /// </summary>
        private void EnableDisable(MainMenu2DUIElement el, bool show, float delay)
        {
            if (show)
            {
                UIView.ShowElement(el, true);
            }
            else
            {
                taskManager.AddTask(() =>
                {
                    UIView.ShowElement(el, false);
                }, (long)((0.5f + delay) * 1000f));
            }
        }

    }
}
