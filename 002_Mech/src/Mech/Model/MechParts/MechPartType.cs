namespace Mech.Model.MechParts
{
    /// <summary>
    /// The kind of a part template; MISC for anything that fits no mech slot. Declaration order is
    /// the inventory sort order, and the lower-case names are part of sprite names.
    /// </summary>
    public enum MechPartType
    {
        PILOT,
        TORSO,
        ARM,
        LEGS,
        MISC
    }
}
