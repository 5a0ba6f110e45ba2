/*
 * Five reward slots, each with a group, a label and a sprite member, laid out in three consecutive
 * blocks of five.
 */
namespace Mech.UI.Views
{
    public enum RewardsElement
    {
        /// <summary>
        /// Slot n maps to group n - 1, label n + 4 and sprite n + 9; slot 3 gives 2, 7 and 12.
        /// </summary>
        grp_reward_1 = 0,
        grp_reward_2 = 1,
        grp_reward_3 = 2,
        grp_reward_4 = 3,
        grp_reward_5 = 4,
        lbl_reward_1 = 5,
        lbl_reward_2 = 6,
        lbl_reward_3 = 7,
        lbl_reward_4 = 8,
        lbl_reward_5 = 9,
        sprite_reward_1 = 10,
        sprite_reward_2 = 11,
        sprite_reward_3 = 12,
        sprite_reward_4 = 13,
        sprite_reward_5 = 14,
    }
}
