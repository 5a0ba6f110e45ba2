/*
 * Gender values; MALE is value 0 and the default.
 */
namespace Mech.StaticData
{
    public enum Gender
    {
        MALE,
        FEMALE
    }
}
