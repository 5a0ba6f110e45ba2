/*
 * Kinds of Facebook posts: wall posts for game events and a fuel request, plus a mech image post.
 */
namespace Mech.SocialPlatforms.Facebook
{
    public enum FacebookPostType
    {
        WALL_POST_PILOT_ACQUIRED,
        WALL_POST_PART_ACQUIRED,
        WALL_POST_GALAXY_CONQUERED,
        WALL_POST_PLANET_CONQUERED,
        WALL_POST_SHIP_UPGRADED,
        WALL_POST_BATTLE_VICTORY,
		WALL_POST_FUEL_REQUEST,
		MECH_IMAGE_POST
	}
}
