/*
 * Effect with a Duration and a flag for starting on the initial turn.
 */
using Mech.StaticData;
namespace Mech.StaticData
{
    public class ContinuousEffect : Effect
    {
        public int Duration;
        public bool StartOnInitialTurn;
    }
}
