/*
 * Wraps a short packet id with value equality and hashing, so separately created instances with
 * the same Id match as dictionary keys.
 */
namespace Toolbox.Network.Packets
{
  public class PacketId
  {
    public readonly short Id;

    internal PacketId (short id)
    {
      Id = id;
    }

    public override bool Equals (object other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }
      return other is PacketId && ((PacketId) other).Id == Id;
    }

    public override int GetHashCode ()
    {
      return Id.GetHashCode();
    }

    public override string ToString ()
    {
      return "PacketId: " + Id;
    }
  }
}
