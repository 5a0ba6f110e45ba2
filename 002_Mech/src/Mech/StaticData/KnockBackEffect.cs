/*
 * Effect carrying a single integer Distance for knock back.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class KnockBackEffect : Effect
    {
        public int Distance;
    }
}
