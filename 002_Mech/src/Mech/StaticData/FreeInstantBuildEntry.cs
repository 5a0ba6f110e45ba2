/*
 * Bundles a tutorial key, a step and a building type into a value compared field by field, with a
 * matching hash so equal entries collide in sets and dictionary keys.
 */
namespace Mech.StaticData
{
    public class FreeInstantBuildEntry
    {
        public TutorialKey Key;
        public int Step;
        public BuildingType BuildingType;

        public FreeInstantBuildEntry()
        {
        }

        public FreeInstantBuildEntry(TutorialKey key, int step, BuildingType buildingType)
        {
            Key = key;
            Step = step;
            this.BuildingType = buildingType;
        }

        public override bool Equals(object obj)
        {
            var other = obj as FreeInstantBuildEntry;
            return other != null && this.Key == other.Key && this.Step == other.Step && this.BuildingType == other.BuildingType;
        }

        protected bool Equals(FreeInstantBuildEntry other)
        {
            return Key == other.Key && Step == other.Step && BuildingType == other.BuildingType;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing, and all
            // three fields that Equals compares feed the hash.
            unchecked
            {
                int hashCode = (int) Key;
                hashCode = (hashCode*397) ^ Step;
                hashCode = (hashCode*397) ^ (int) BuildingType;
                return hashCode;
            }
        }
    }
}
