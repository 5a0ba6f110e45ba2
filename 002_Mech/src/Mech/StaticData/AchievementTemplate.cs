/*
 * Static definition of one achievement, with a check against the player's completed ids and
 * highest ship level deciding whether it can start, and a copy of its rewards into RewardData.
 * Name and description are LocalizedString members looked up by name.
 */
using Mech.GameData;
using Mech.Model.Achievements;
using Mech.UI.Localization;
using Mech.UI.Views.Misc;
using System;
using System.Collections.Generic;

namespace Mech.StaticData
{
	public class AchievementTemplate
	{
        public int AchievementId;

        public int RequiredCompletedAchievementId;

        public int RequiredShipLevel;

        public List<AchievementReward> Rewards = new List<AchievementReward>();

		public LocalizedString LocalizedName
		{
			get
			{
				// For AchievementId 12 this parses ACHIEVEMENT_NAME_12; Enum.Parse throws if no
				// member has that name.
				return (LocalizedString)(int)Enum.Parse(typeof(LocalizedString), "ACHIEVEMENT_NAME_" + AchievementId);
			}
		}

		public LocalizedString LocalizedDescription
		{
			get
			{
				return (LocalizedString)(int)Enum.Parse(typeof(LocalizedString), string.Format("ACHIEVEMENT_NAME_{0}_DESCRIPTION", AchievementId));
			}
		}

		public bool CanStartAchievement()
		{
			PlayerAchievements playerAchievements = GameContainer.Player.PlayerAchievements;

			// A required id or level of 0 means no requirement.
			bool completedRequiredAchievement = RequiredCompletedAchievementId == 0 || playerAchievements.CompletedAchievementIds.Contains(RequiredCompletedAchievementId);
			bool reachedShipLevel = RequiredShipLevel == 0 || GameContainer.Player.GetMaxShipLevel() >= RequiredShipLevel;
			// True while this achievement is not yet completed, so a completed one can never start
			// again.
			bool doesNotEqual = !playerAchievements.CompletedAchievementIds.Contains(AchievementId);

			return doesNotEqual && completedRequiredAchievement && reachedShipLevel;
		}

		public List<RewardData> CreateRewardData()
		{
			List<RewardData> rewardDatas = new List<RewardData>();
			foreach (AchievementReward reward in Rewards)
			{
				rewardDatas.Add(new RewardData
				{
					type = reward.RewardType,
					amount = reward.RewardAmount
				});
			}
			return rewardDatas;
		}
	}
}
