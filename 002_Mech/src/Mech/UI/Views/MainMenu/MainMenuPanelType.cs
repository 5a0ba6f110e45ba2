/*
 * Defines the fixed set of main-menu panel kinds as singleton instances and answers, per instance,
 * which screen border it slides from, which border delays it, which panels it displaces and
 * whether it is shown by default. Every answer comes from identity comparisons against the static
 * fields, so an instance not named in a method falls through to NONE, false or the base rule.
 * MainMenuPanelsController reads these answers to stage its show and hide timings.
 */
using System.Collections.Generic;
using Mech.UI.Views.PanelControls;

namespace Mech.UI.Views.MainMenu
{
    /// <summary>
    /// Main Menu Panel Types - used to control visibility of panels of Main Menu
    /// </summary>
	public class MainMenuPanelType : PanelType
    {
        // Ordinary Panel Types
        public static readonly MainMenuPanelType RIGHT = new MainMenuPanelType();
        public static readonly MainMenuPanelType LEFT_BUTTON = new MainMenuPanelType();
        public static readonly MainMenuPanelType TOP = new MainMenuPanelType();
        public static readonly MainMenuPanelType TOP_SHIP = new MainMenuPanelType();
        public static readonly MainMenuPanelType BOTTOM = new MainMenuPanelType();

        // Additional Panel Types
        public static readonly MainMenuPanelType SHIP_MENU = new MainMenuPanelType();

        /// <summary>
        /// Array returned by Types; it holds all six static instances, with LEFT_BUTTON last
        /// instead of in declaration order.
        /// </summary>
        private static MainMenuPanelType[] TYPES =
            new MainMenuPanelType[]
            {
                RIGHT,
                TOP,
                TOP_SHIP,
                BOTTOM,
                SHIP_MENU,
	            LEFT_BUTTON
            };

        public override PanelType[] Types
        {
            get { return TYPES; }
        }

        public override PanelBorder GetBorder()
        {
            if (this == TOP)
                return PanelBorder.TOP;

	        if (this == LEFT_BUTTON)
		        return PanelBorder.LEFT;

	        if (this == RIGHT)
                return PanelBorder.RIGHT;

            if (this == BOTTOM)
                return PanelBorder.BOTTOM;

            return PanelBorder.NONE;
        }

        /// <summary>
        /// TOP_SHIP alone reports a delaying border (TOP), so the controller staggers it against
        /// the TOP border panel; every other type returns NONE.
        /// </summary>
        public override PanelBorder DelayedByBorder()
        {
            if (this == TOP_SHIP)
                return PanelBorder.TOP;

            return PanelBorder.NONE;
        }

        /// <summary>
        /// Opening SHIP_MENU displaces the ship info, right and bottom panels, while TOP and
        /// LEFT_BUTTON stay up; other types defer to the base rule.
        /// </summary>
        protected override List<PanelType> GetPanelsToHide()
        {
            if (this == SHIP_MENU)
                return new List<PanelType>() { TOP_SHIP, RIGHT, BOTTOM };
            return base.GetPanelsToHide();
        }

        /// <summary>
        /// SHIP_MENU is the only type not active by default, so it is the panel slid out first
        /// whenever the default menu is restored.
        /// </summary>
        public override bool IsActiveByDefault()
        {
            return 
                this == TOP ||
                this == TOP_SHIP ||
				this == LEFT_BUTTON ||
                this == RIGHT ||
                this == BOTTOM;
        }
    }
}
