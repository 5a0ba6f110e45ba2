/*
 * Three resource loading methods with explicit values 0 to 2.
 */
namespace Toolbox.Util
{
    public enum ResourceLoadingMethod
    {
        ASSETBUNDLES_LOCAL = 0,
        ASSETBUNDLES_REMOTE = 1,
        LOCAL_REFERENCE = 2,
    }
}
