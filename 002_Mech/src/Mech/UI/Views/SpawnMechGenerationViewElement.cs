/*
 * Single member btn_generate with value 0, equal to the default.
 */
namespace Mech.UI.Views
{
    public enum SpawnMechGenerationViewElement
    {
        btn_generate = 0,
    }
}
