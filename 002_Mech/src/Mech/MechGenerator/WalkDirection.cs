namespace Mech.MechGenerator
{
    /// <summary>
    /// The way a mech walks; the name is part of the walk clip name ("Walk_" + name).
    /// </summary>
    public enum WalkDirection
    {
        LEFT,
        RIGHT
    }
}
