/*
 * Eight profiling view parts numbered 0 to 7. NormalBackground is 6 here but 0 in
 * ProfilingTabElement, so the two enums' values do not line up.
 */
namespace Mech.UI.Views
{
    public enum ProfilingViewElement
    {
        Close = 0,
        DetailsList = 1,
        FPS = 2,
        GameObjectsTab = 3,
        MonoMemory = 4,
        MonoMemoryOverall = 5,
        NormalBackground = 6,
        TexturesTab = 7,
    }
}
