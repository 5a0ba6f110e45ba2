/*
 * NPC mech templates keyed by int in an initially empty dictionary.
 */
using System.Collections.Generic;

namespace Mech.StaticData
{
    public class NpcMechData
    {
        public Dictionary<int, NpcMechTemplate> MechList = new Dictionary<int, NpcMechTemplate>();
    }
}
