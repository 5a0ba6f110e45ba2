/*
 * Extension predicates that sort MailType values into categories, which MailBox uses for its
 * counters. The categories overlap only in part. ALERT, BASE_ASSAULTED and BASE_ASSAULT_DEFENDED
 * count as war reports but have no rewards. GW_PLANET_VICTORY has rewards but is not listed as a
 * war report. Referral bonuses have rewards but are not counted by IsReward.
 */
namespace Mech.Model.Mailbox
{
    public static class MailTypeHelper
    {
        public static bool IsGalaxyWarReport(this MailType type)
        {
            // Unlisted types, including GW_PLANET_VICTORY, return false.
            return type == MailType.ALERT ||
                   type == MailType.GW_PLANET_LOSE ||
                   type == MailType.GW_VICTORY ||
                   type == MailType.GW_LOOSE||
                   type == MailType.GW_TIE ||
                   type == MailType.BASE_ASSAULTED ||
                   type == MailType.BASE_ASSAULT_DEFENDED;
        }

        public static bool IsReferralBonusMail(this MailType type)
        {
            return type == MailType.REFERREE_BONUS
                   || type == MailType.REFERRAL_BONUS;
        }
        
        public static bool IsReward(this MailType type)
        {
            // Narrower than HasRewards: it leaves out the galaxy war outcomes and both referral
            // types, which report true there.
            return type == MailType.DAILY_REWARD
                   || type == MailType.ACHIEVEMENT_RANK_REWARD
                   || type == MailType.ALLY_COMPETITION_REWARD
                   || type == MailType.FUEL_GIFT;
        }
        
        public static bool IsMessage(this MailType type)
        {
            return type == MailType.MESSAGE;
        }

        public static bool HasRewards(this MailType type)
        {
            // Any type not listed falls through to the default and is treated as carrying no
            // rewards.
            switch (type)
            {
                case MailType.GW_PLANET_VICTORY:
                case MailType.GW_PLANET_LOSE:
                case MailType.GW_VICTORY:
                case MailType.GW_LOOSE:
                case MailType.GW_TIE:
                case MailType.REFERRAL_BONUS:
                case MailType.REFERREE_BONUS:
                case MailType.DAILY_REWARD:
                case MailType.FUEL_GIFT:
                case MailType.ALLY_COMPETITION_REWARD:
                case MailType.ACHIEVEMENT_RANK_REWARD:
                    return true;
                default:
                    return false;
            }
        }
    }
}
