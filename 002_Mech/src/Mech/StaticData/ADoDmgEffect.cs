/*
 * Empty Effect subclass that DoDmgEffect and DoDmgHpPerEffect derive from.
 */
using Mech.StaticData;
namespace Mech.StaticData
{

    public class ADoDmgEffect : Effect
    {
    }
}
