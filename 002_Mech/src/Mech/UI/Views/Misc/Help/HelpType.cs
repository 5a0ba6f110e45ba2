/*
 * Help topics numbered 0 to 5 with explicit values, which stay fixed if the lines are moved.
 */
namespace Mech.UI.Views.Misc.Help
{
    public enum HelpType
    {
        MAIN_MENU = 0,
        GALAXY = 1,
        PLANET = 2,
        HANGAR_SLOTS = 3,
        HANGAR = 4,
        ENHANCEMENT = 5,
    }
}
