/*
 * Counts HIT and CRITICAL_HIT as success; every other HitResult is a failure.
 */
namespace Mech.Battle.Pvp
{
    public static class HitResultHelper
    {
        public static bool IsSuccess(this HitResult result)
        {
            return result == HitResult.HIT || result == HitResult.CRITICAL_HIT;
        }
    }
}
