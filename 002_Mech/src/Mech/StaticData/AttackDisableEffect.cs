/*
 * DurationEffect subclass with no members, inheriting Duration and StartOnInitialTurn.
 */
using Mech.StaticData;
namespace Mech.StaticData
{

    public class AttackDisableEffect : DurationEffect
    {
    }
}
