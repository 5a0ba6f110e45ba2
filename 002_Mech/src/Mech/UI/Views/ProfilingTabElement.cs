/*
 * Parts of a profiling tab, numbered 0 to 2 with explicit values.
 */
namespace Mech.UI.Views
{
    public enum ProfilingTabElement
    {
        NormalBackground = 0,
        SelectedBackground = 1,
        TabButton = 2,
    }
}
