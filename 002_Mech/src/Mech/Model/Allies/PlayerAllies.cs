/*
 * Groups three ally maps keyed by long: current allies, sent ones and received ones. Clear empties
 * all three but keeps the same dictionary instances, so references held elsewhere stay valid.
 */
using System.Collections.Generic;

namespace Mech.Model.Allies
{
    public class PlayerAllies
    {
        // ReSharper disable once InconsistentNaming
        public Dictionary<long, AllyInfo> Allies = new Dictionary<long, AllyInfo>();
        // ReSharper disable once InconsistentNaming
        public Dictionary<long, AllyInfo>
            AlliesSent = new Dictionary<long, AllyInfo>();
        // ReSharper disable once InconsistentNaming
        public Dictionary<long, AllyInfo> AlliesReceived =
            new Dictionary<long, AllyInfo>();

        internal void Clear()
        {
            Allies.Clear();
            AlliesSent.Clear();
            AlliesReceived.Clear();
        }
    }
}
