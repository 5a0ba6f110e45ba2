/*
 * Stores saved login profiles (user id, password and server address) in Unity PlayerPrefs under
 * index-numbered keys and exposes them as a lazily loaded list. Profiles loads from PlayerPrefs on
 * first access. Every assignment, addition or removal rewrites all keys and deletes stale ones
 * past the end. Logout clears all profiles and records the logout with the analytics service.
 */
namespace Mech.GameData
{
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;
    using Mech.Analytics;
    using Toolbox.DependencyInjection;

    public class PlayerProfileService
    {
        private const string ProfileIdPrefix = "PlayerProfileId";
        private const string ProfilePwdPrefix = "PlayerProfilePwd";
        private const string ProfileServerIpPrefix = "PlayerProfileServerIp";

        [Inject]
        private MechAnalyticsService mechAnalyticsService;

        /// <summary>
        /// The getter loads only while the field is null. The setter saves at once, so the stored
        /// keys follow the last assignment.
        /// </summary>
        public List<PlayerProfile> Profiles
        {
            get
            {
                if (profiles == null)
                    LoadProfiles();
                return profiles;
            }
            set
            {
                profiles = value;
                SaveProfiles();
            }
        }

        private List<PlayerProfile> profiles = null;

        private void LoadProfiles()
        {
            profiles = new List<PlayerProfile>();
            int i = 0;
            // Reads indices 0, 1, 2 and onward until the first missing id key, so profiles must be
            // stored without gaps; password and server keys are read at the id's index.
            while (PlayerPrefs.HasKey(ProfileIdKey(i)))
            {
                string profileId = PlayerPrefs.GetString(ProfileIdKey(i));
                string profilePwd = PlayerPrefs.GetString(ProfilePasswordKey(i));
                string profileServerIp = PlayerPrefs.GetString(ProfileServerIpKey(i));
                profiles.Add(new PlayerProfile(profileId, profilePwd, profileServerIp));
                i++;
            }
            Debug.Log("Loaded " + i + " player profiles.");
        }

        private void SaveProfiles()
        {
            if (profiles == null)
            {
                Debug.LogError("Null player profiles, unable to save to PlayerPrefs.");
                return;
            }

            // Indices are rewritten from 0 in list order, then keys from the new count upward are
            // deleted while id keys remain. Example: with 3 stored and 1 saved, index 0 is
            // overwritten and indices 1 and 2 are removed.
            int i = 0;
            foreach (PlayerProfile p in profiles)
            {
                PlayerPrefs.SetString(ProfileIdKey(i), p.UserId);
                PlayerPrefs.SetString(ProfilePasswordKey(i), p.Password);
                PlayerPrefs.SetString(ProfileServerIpKey(i), p.ServerIp);
                i++;
            }

            while (PlayerPrefs.HasKey(ProfileIdKey(i)))
            {
                PlayerPrefs.DeleteKey(ProfileIdKey(i));
                PlayerPrefs.DeleteKey(ProfilePasswordKey(i));
                PlayerPrefs.DeleteKey(ProfileServerIpKey(i));
                i++;
            }
        }

        private static string ProfileIdKey(int index)
        {
            // The invariant culture keeps the index digits the same under every device locale, so
            // keys written and read always match.
            return "PlayerProfileId_" + index.ToString(CultureInfo.InvariantCulture);
        }

        private static string ProfilePasswordKey(int index)
        {
            return "PlayerProfilePwd_" + index.ToString(CultureInfo.InvariantCulture);
        }

        private static string ProfileServerIpKey(int index)
        {
            return "PlayerProfileServerIp_" + index.ToString(CultureInfo.InvariantCulture);
        }

        public void RemoveProfile(PlayerProfile profile)
        {
            profiles.Remove(profile);
            SaveProfiles();
        }

        public void AddProfile(PlayerProfile playerProfile)
        {
            // Reloads from PlayerPrefs first, so the profile is appended to the stored list and
            // the in-memory list is replaced by it.
            LoadProfiles();
            profiles.Add(playerProfile);
            SaveProfiles();
        }
    
        public void Logout()
        {
            ClearProfiles();
            mechAnalyticsService.LogLogoutAccount();
        }

        public void ClearProfiles()
        {
            // Goes through the setter, so the empty list is saved and every stored profile key is
            // deleted.
            Profiles = new List<PlayerProfile>();
        }
    }

    /// <summary>
    /// A struct without its own Equals, so List.Remove in RemoveProfile matches profiles by
    /// comparing field values rather than references.
    /// </summary>
    public struct PlayerProfile
    {
        public string UserId;
        public string Password;
        public string ServerIp;

        public PlayerProfile(string userId, string password, string serverIp)
        {
            UserId = userId;
            Password = password;
            ServerIp = serverIp;
        }
    }
}
