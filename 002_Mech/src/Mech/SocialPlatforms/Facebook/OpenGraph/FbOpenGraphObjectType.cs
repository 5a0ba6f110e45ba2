/*
 * Open Graph object kinds in lowercase, so ToString yields the names exactly as written.
 */
namespace Mech.SocialPlatforms.Facebook.OpenGraph
{
    public enum FbOpenGraphObjectType
    {
        planet,
        pilot,
        ship
    }
}
