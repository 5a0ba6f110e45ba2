/*
 * Three members numbered 0 to 2 with explicit values.
 */
namespace Mech.UI.Views
{
    public enum TestEnum
    {
        EnumTest1 = 0,
        EnumIsAwesome = 1,
        YesItIsGenerated513 = 2,
    }
}
