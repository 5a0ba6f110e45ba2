/*
 * Three test members, FOO, BOO and ZOO, with values 0 to 2.
 */
namespace Scripts.Test.UI.MappedDataHandler
{
    public enum TestUIMappedDataEnum
    {
        FOO = 0,
        BOO = 1,
        ZOO = 2,
    }
}
