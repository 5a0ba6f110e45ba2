/*
 * Builds the accuracy rating text for a battle: a static method maps a grade to one of five rating
 * tiers and joins that tier's localized label with its credit reward, which is read from client
 * config.
 */
using Mech.Battle.Pvp;
using Mech.Battle.Pvp.Matching;
using Mech.GameData;
using Mech.Network.Packets;
using Mech.UI.Localization;
using Toolbox.DependencyInjection;
using Toolbox.Network;
using Toolbox.Network.Packets;
using UnityEngine;
using Mech.Config;

namespace Mech.Battle
{
    public class BattleService
    {
        [Inject] private GlobalEventDispatcher ged;
        [Inject] private Connection connection;

        /// <summary>
        /// Thresholds are inclusive lower bounds checked from the top: 0.95 and up is ACE, 0.8 is
        /// GREAT, 0.7 is GOOD, 0.5 is POOR, and anything lower, negatives included, is BAD.
        /// Example: 0.85 fails the first test and passes the second, giving the GREAT label, a
        /// newline, then the ACCURACY_GREAT_CREDIT_REWARD value. The grade is not clamped, so
        /// values above 1 still land in ACE.
        /// </summary>
        public static string ConstructAccuracyRewardString(float grade)
        {
            string gradeText;
            if (grade >= 0.95f)
            {
                gradeText = Localization.instance.Get(LocalizedString.BATTLE_LBL_ACCURACY_RATING_ACE.ToString())
                    + "\n"
                    + GameContainer.ClientConfig.Get<int>(ClientConfigKey.ACCURACY_ACE_CREDIT_REWARD);
            }
            else if (grade >= 0.8f)
            {
                gradeText = Localization.instance.Get(LocalizedString.BATTLE_LBL_ACCURACY_RATING_GREAT.ToString())
                    + "\n"
                    + GameContainer.ClientConfig.Get<int>(ClientConfigKey.ACCURACY_GREAT_CREDIT_REWARD);
            }
            else if (grade >= 0.7f)
            {
                gradeText = Localization.instance.Get(LocalizedString.BATTLE_LBL_ACCURACY_RATING_GOOD.ToString())
                    + "\n"
                    + GameContainer.ClientConfig.Get<int>(ClientConfigKey.ACCURACY_GOOD_CREDIT_REWARD);
            }
            else if (grade >= 0.5f)
            {
                gradeText = Localization.instance.Get(LocalizedString.BATTLE_LBL_ACCURACY_RATING_POOR.ToString())
                    + "\n"
                    + GameContainer.ClientConfig.Get<int>(ClientConfigKey.ACCURACY_POOR_CREDIT_REWARD);
            }
            else
            {
                gradeText = Localization.instance.Get(LocalizedString.BATTLE_LBL_ACCURACY_RATING_BAD.ToString())
                    + "\n"
                    + GameContainer.ClientConfig.Get<int>(ClientConfigKey.ACCURACY_BAD_CREDIT_REWARD);
            }
            return gradeText;
        }
    }
}
