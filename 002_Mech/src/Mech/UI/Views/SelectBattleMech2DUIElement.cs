/*
 * Single member lbl_consume_fuel with value 0, also the default value.
 */
namespace Mech.UI.Views
{
    public enum SelectBattleMech2DUIElement
    {
        lbl_consume_fuel = 0,
    }
}
