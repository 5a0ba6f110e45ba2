/*
 * Empty base class for the effect types, such as KnockBackEffect and ContinuousEffect.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class Effect
    {
    }
}
