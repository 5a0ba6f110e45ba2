/*
 * An NPC mech as an id, a name and five part slots, each starting as a fresh MechPartInfo rather
 * than null.
 */
namespace Mech.StaticData
{
    public class NpcMechTemplate
    {
        public int NpcId;

        public string Name;

        public MechPartInfo Pilot = new MechPartInfo();

        public MechPartInfo Torso = new MechPartInfo();

        public MechPartInfo LeftArm = new MechPartInfo();

        public MechPartInfo RightArm = new MechPartInfo();

        public MechPartInfo Legs = new MechPartInfo();
    }
}
