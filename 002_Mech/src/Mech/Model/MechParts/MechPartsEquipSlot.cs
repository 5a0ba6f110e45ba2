namespace Mech.Model.MechParts
{
    /// <summary>
    /// The slot a part sits in on a mech. NONE means no slot (the default hangar view). Travels as
    /// one byte, the index in declaration order, so the server must use the same order.
    /// </summary>
    public enum MechPartsEquipSlot
    {
        NONE,
        PILOT,
        TORSO,
        LEFT_ARM,
        RIGHT_ARM,
        LEGS
    }
}
