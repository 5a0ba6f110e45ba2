/*
 * Torso shapes for a mech part: block, bucket or brick.
 */
namespace Mech.StaticData
{
    public enum TorsoType
    {
        BLOCK,
        BUCKET,
        BRICK
    }
}
