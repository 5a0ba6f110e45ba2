/*
 * Drives the startup patch screen. On the first server connection after enabling, it waits for the
 * client config and compares the server's required asset patch version with the one in
 * PlayerPrefs. It then downloads a full or partial patch or goes straight to login. A download
 * first fetches a count file, then hands the URL pattern, count and resume index to GamePatchTask,
 * while a repeating task mirrors its progress. Success stores the version and clears resume state;
 * errors show a popup that quits.
 */
using System;
using System.Collections;
using Mech;
using Mech.Analytics;
using UnityEngine;
using System.Collections.Generic;

using Ionic.Zip;
using Mech.Config;
using Mech.GameData;
using Mech.Patcher;
using Mech.UI.Localization;
using Mech.UI.Popup;
using Mech.Util;
using Mech.UI.Views;

using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Util;
using Toolbox.Util.Resources;
using Toolbox.Unity;
using ToolboxScripts.Util;

public class PatcherViewController : ViewController
{
    /// <summary>
    /// PlayerPrefs keys for the last fully applied patch version and for in-progress state stored
    /// as "version_index".
    /// </summary>
    private const string LAST_PATCH_VERSION_PREF = "LAST_PATCH_VERSION_PREF";
    private const string LAST_PATCH_STATE_PREF   = "LAST_PATCH_STATE_PREF";

    #region Constants

    // The number of patches allowed before it forces a valid full patch.
    private const int MAX_PATCH_DIFF_FOR_FULL_PATCH = 5;

    private const int TIME_TO_PROMPT_SERVER_UPDATE_MS = 5000;

    private const string LOGIN_VIEW_FILE_PATH = "PatcherView";

    #endregion

    private PlayerProfile currentPlayerProfile;

    #region Data Members

    [Inject]
    private MonoBehaviourWrapper monoBehaviourWrapper;

    [Inject]
    private MechGuiService mechGuiService;

    [Inject]
    private MechPopupService mechPopupService;

    [Inject]
    private TaskManager taskManager;

    [Inject]
    private ClientConfigManager clientConfigManager;

    [Inject]
    private MechAnalyticsService mechAnalyticsService;

    [Inject]
    private SYRINIAResources syriniaResources;

    [Inject]
    private GlobalEventDispatcher ged;

    private readonly Dictionary<string, PlayerProfile> playerProfiles = new Dictionary<string, PlayerProfile>();
    private          bool                              connected;

    #endregion

    #region Overrides

    public override String ViewFilePath
    {
        get { return LOGIN_VIEW_FILE_PATH; }
    }
    /// <summary>
    /// Created by ExecutePatch once the count file arrives; UpdateProgressBarUI reads it, and that
    /// task is added only after it exists.
    /// </summary>
    private GamePatchTask gamePatchTask;
    /// <summary>
    /// Version being downloaded; resume state and the version saved on success are both tied to it.
    /// </summary>
    private int activePatchingVersion;

    protected override void OnEnabled()
    {
        UIView.SetValue(PatcherViewElement.Progress, 0.0f);
        OnSetStatusMessage("Retrieving Patch Information...");

        // Declared before assignment so the lambda can unsubscribe itself, making the version
        // check run on the first connection event only.
        Action onConnectDelegate = null;
        onConnectDelegate = () =>
        {
            ged.OnConnectedToServer -= onConnectDelegate;

            clientConfigManager.ExecuteWhenConfigIsLoaded((clientConfig) =>
             {
                 int patchVersion                     = clientConfig.Get<int>(ClientConfigKey.CLIENT_ASSETBUNDLE_PATCH_VERSION);
                 int currentClientPatchVersion        = GetLastPatchVersion();

                 
                
                 Debug.Log("Current local data version: " + currentClientPatchVersion + " vs server required: " + patchVersion);

                 // Editor-only switch that clears the stored version and any resume state.
                 if (PlatformUtil.IsRunningEditor() && GameContainer.Config.ForceUpdatePatch)
                 {
                     ResetPatchInfo();
                 }

                 // If the patch version on the server is different than what the client has
                 if (patchVersion != currentClientPatchVersion)
                 {
                    // If its not in production or test mode
                    bool forceFullPatch = (GameContainer.Config.BuildType != BuildType.PROD &&
                      GameContainer.Config.BuildType != BuildType.TEST) ||
                      ((currentClientPatchVersion > patchVersion) || ((patchVersion - currentClientPatchVersion) >= MAX_PATCH_DIFF_FOR_FULL_PATCH));

                     // Force Full Patch permanently
                     if (GameContainer.Config.ResetLocalMechPatchVersion)
                     {
                         // Config switch that forces a full patch and clears stored patch info
                         // whatever the version gap.
                         forceFullPatch = true;
                         ResetPatchInfo();
                     }
                     // Always store what we are patching too.
                     activePatchingVersion = patchVersion;
                     
                     // Force file update for all files
                     if (forceFullPatch)
                     {
                         // A full patch deletes the whole cache folder first, so no files from
                         // earlier patches remain.
                         UnityUtil.DestroyDirectory(CacheUtil.GetCacheDataPath());
                     }

                     // Stored versions 0 or 1 always get a full patch. In PROD or TEST, a forward
                     // gap under MAX_PATCH_DIFF_FOR_FULL_PATCH gets a partial one: stored 7 and
                     // server 10 is partial, while stored 7 and server 12, or stored 10 and server
                     // 7, is full. Other build types always patch fully.
                     if (currentClientPatchVersion <= 1 || forceFullPatch)
                     {
                         PerformFullPatch();
                     }
                     else
                     {
                         PerformPartialPatch(currentClientPatchVersion, patchVersion);
                     }                     
                 }
                 else
                 {
                     NoPatchNeeded();
                 }
             });
        };

        ged.OnConnectedToServer += onConnectDelegate;
    }

    /// <summary>
    /// Makes the next check treat the client as unpatched and start any download from file 0.
    /// </summary>
    private void ResetPatchInfo()
    {
        SaveLastPatchVersion(0);
        RemovePatchStateInfo();
    }

    /// <summary>
    /// Returns 0 when nothing is stored, which the version check treats as needing a full patch.
    /// </summary>
    private int GetLastPatchVersion()
    {
        int lastPatchVersion = 0;

        // Get the last saved patch version off the disk
        if (PlayerPrefs.HasKey(LAST_PATCH_VERSION_PREF))
        {
            lastPatchVersion = PlayerPrefs.GetInt(LAST_PATCH_VERSION_PREF);
        }

        return lastPatchVersion;
    }

    public void SaveLastPatchVersion(int version)
    {
        // Save the last patch version on the disk
        PlayerPrefs.SetInt(LAST_PATCH_VERSION_PREF, version);
        // Flushed to disk at once, unlike WriteCurrentPatchState, which only sets the key.
        PlayerPrefs.Save();
    }

    private void PerformFullPatch()
    {
        // URL_FOR_PATCH is formatted with the platform name. With a config value "base/{0}" and
        // platform "Android", the count file is "base/Android/FullPatch/patch_count.txt". The file
        // pattern is "base/Android/FullPatch/FullPatch_{0}.zip", still holding a literal {0} for
        // GamePatchTask.
        string urlForPatch = GameContainer.ClientConfig.Get<string>(ClientConfigKey.URL_FOR_PATCH) + "/FullPatch";

        mechAnalyticsService.LogStartPatch(PatchType.FULL);

        string urlForPatchCount = string.Format(urlForPatch, PlatformUtil.GetPlatformName()) + "/patch_count.txt";
        string urlForPatchFile  = string.Format(urlForPatch, PlatformUtil.GetPlatformName()) + "/FullPatch_{0}.zip";

        monoBehaviourWrapper.StartCoroutine(ExecutePatch(urlForPatchFile, urlForPatchCount));
    }

    private void PerformPartialPatch(int currentPatchVerison, int latestPatchVersion)
    {
        string urlForPatch = string.Format(GameContainer.ClientConfig.Get<string>(ClientConfigKey.URL_FOR_PATCH), PlatformUtil.GetPlatformName()) + "/PartialPatch_" + latestPatchVersion;

        mechAnalyticsService.LogStartPatch(PatchType.PARTIAL_UPDATE);

        // Going from 7 to 9 gives ".../PartialPatch_9/partial_patch_7_9_patch_count.txt" and the
        // file pattern ".../PartialPatch_9/PartialPatch_7_9_{0}.zip".
        string urlForPatchCount = urlForPatch + string.Format("/partial_patch_{0}_{1}_patch_count.txt", currentPatchVerison, latestPatchVersion);
        string urlForPatchFile  = urlForPatch + "/PartialPatch_" + currentPatchVerison + "_" + latestPatchVersion + "_{0}.zip";

        monoBehaviourWrapper.StartCoroutine(ExecutePatch(urlForPatchFile, urlForPatchCount));
    }
    
    private IEnumerator ExecutePatch(string urlForPatch, string urlForPatchCount)
    {
        Debug.Log("Executing full patch for verison: " + activePatchingVersion + " url for patch: " + urlForPatch + " urlForPatchCount: " + urlForPatchCount);

        // download count file
        WWW patchWWW = new WWW(urlForPatchCount);
        // Waits for the count file; its body must parse as an int, since int.Parse throws on
        // anything else.
        yield return patchWWW;

        if (string.IsNullOrEmpty(patchWWW.error))
        {
            Debug.Log("Received patch count: " + patchWWW.text);
            // The resume index comes from saved state for this same version, and
            // WriteCurrentPatchState is passed as the callback that records each finished file.
            gamePatchTask = new GamePatchTask(monoBehaviourWrapper,
                  OnSuccessfulUpdate,
                  OnSetStatusMessage,
                  OnError,
                  urlForPatch,
                  int.Parse(patchWWW.text),
                  GetActivePatchCurrentFileIndex(),
                  WriteCurrentPatchState
              );

            gamePatchTask.Run();
            taskManager.AddRepetableTask(UpdateProgressBarUI, 100, false);
            
        }
        else
        {
            OnError("Failed to retreive patch info. Please check your connection and try again.");
            Debug.LogError("Exception occured downloading: " + urlForPatchCount + " error: " + patchWWW.error);
        }
    }

    public void WriteCurrentPatchState(int currentPatchIndex)
    {
        // Stored as, for example, "12_3" for file 3 of patch 12.
        PlayerPrefs.SetString(LAST_PATCH_STATE_PREF, activePatchingVersion + "_" + currentPatchIndex);
    }
    
    private int GetActivePatchCurrentFileIndex()
    {
        int currentStatePatchIndex = 0;
        // Determine if we already downloaded part of this patch before.
        if (PlayerPrefs.HasKey(LAST_PATCH_STATE_PREF))
        {
            // Resumes only when the saved version matches: saved "12_3" while patching to 12 gives
            // 4, and any other version gives 0.
            string[] currentPatchState = PlayerPrefs.GetString(LAST_PATCH_STATE_PREF).Split('_');
            int patchVersion = int.Parse(currentPatchState[0]);
            if (patchVersion == activePatchingVersion)
            {
                // Start one path increment from the last one.
                currentStatePatchIndex = int.Parse(currentPatchState[1]) + 1;
            }
        }
        return currentStatePatchIndex;
    }

    private void RemovePatchStateInfo()
    {
        PlayerPrefs.DeleteKey(LAST_PATCH_STATE_PREF);
    }

    /// <summary>
    /// Copies gamePatchTask.Update()'s value into the progress bar only while the view is enabled,
    /// and returns IsEnabled to the repeating task.
    /// </summary>
    private bool UpdateProgressBarUI()
    {
        if (IsEnabled)
        {
            UIView.SetValue(PatcherViewElement.Progress, gamePatchTask.Update());
        }

        return IsEnabled;
    }
    
    private void NoPatchNeeded()
    {
        this.UIView.SetValue(PatcherViewElement.Progress, 1.0f);
        // No patch needed
        OnSetStatusMessage("Mech Conquest is fully up to date!");

        // Switches to the login GUI through a task with a delay argument of 500, leaving the
        // up-to-date message visible until then.
        taskManager.AddTask(() =>
        {   
            // Hide the patcher and show the login screen's data.
            mechGuiService.EnableLoginGUI(null);
        },
        500);
    }
    
    private void OnSuccessfulUpdate()
    {
        mechAnalyticsService.LogCompletePatch();
        // Saves the new version before clearing resume state, so the next start finds no version
        // difference.
        SaveLastPatchVersion(activePatchingVersion);

        taskManager.AddTask(() =>
        {
            // Hide the patcher and show the login screen's data.
            mechGuiService.EnableLoginGUI(null);
        },
        500);
        
        RemovePatchStateInfo();
    }

    private void OnError(string error)
    {
        // Tears down this view before showing the error popup, whose callback is Application.Quit.
        Destroy();
        mechPopupService.DisplayErrorPopupController(error, Application.Quit);
    }

    private void OnSetStatusMessage(string statusMessage)
    {
        // Messages arriving after the view is disabled are dropped.
        if( IsEnabled ) UIView.SetLabel(PatcherViewElement.Message, statusMessage);
    }

    #endregion
}
