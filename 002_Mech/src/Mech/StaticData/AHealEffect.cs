/*
 * Empty Effect subclass that HealHpPerEffect derives from, adding no members.
 */
using Mech.StaticData;
namespace Mech.StaticData
{

    public class AHealEffect : Effect
    {
    }
}
