namespace Mech.Model.Mailbox
{
    /// <summary>
    /// The kind of a mail; it decides which group of the mail view shows and whether the mail holds
    /// rewards (see MailTypeHelper). Travels as one byte, the index in declaration order.
    /// </summary>
    public enum MailType
    {
        ALERT,
        GW_PLANET_VICTORY,
        GW_PLANET_LOSE,
        GW_VICTORY,
        GW_LOOSE,
        GW_TIE,
        BASE_ASSAULTED,
        BASE_ASSAULT_DEFENDED,
        REVENGE,
        MESSAGE,
        REFERRAL_BONUS,
        REFERREE_BONUS,
        DAILY_REWARD,
        FUEL_GIFT,
        ALLY_COMPETITION_REWARD,
        ACHIEVEMENT_RANK_REWARD
    }
}
