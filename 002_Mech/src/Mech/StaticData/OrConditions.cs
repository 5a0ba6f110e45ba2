/*
 * Adds nothing to Conditions, so Apply is inherited unchanged.
 */
namespace Mech.StaticData
{
    public class OrConditions : Conditions
    {

    }
}
