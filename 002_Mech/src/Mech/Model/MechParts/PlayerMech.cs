namespace Mech.Model.MechParts
{
    /// <summary>
    /// A mech the player owns: a mech with the server ids of itself and of the ship it belongs to.
    /// </summary>
    public class PlayerMech : Mech
    {
        public PlayerMech(long mechUniqueId, long shipUniqueId, int slot, string name) : base(slot, name)
        {
            MechUniqueId = mechUniqueId;
            ShipUniqueId = shipUniqueId;
        }

        public long MechUniqueId { get; private set; }

        public long ShipUniqueId { get; private set; }
    }
}
