/*
 * ContinuousEffect subclass with no members; AttackDisableEffect derives from it.
 */
using Mech.StaticData;
namespace Mech.StaticData
{

    public class DurationEffect : ContinuousEffect
    {
    }
}
