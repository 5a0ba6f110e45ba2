/*
 * Damage effect subtype adding nothing to DoDmgEffect beyond its own type.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class ReflectionEffect : DoDmgEffect
    {
    }
}
