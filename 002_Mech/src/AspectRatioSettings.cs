/*
 * Keeps a stored position and local scale for its GameObject per AspectRatio. On Start it
 * classifies the screen through AspectRatioHelper and applies the matching entry, if any.
 * SaveAspectRatio works the other way: it captures the current transform under CurrentAspectRatio,
 * but only in the editor outside play mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DortebexGames.UnityCommons.Util;
using UnityEngine;



/// <summary>
/// ExecuteInEditMode lets Start run in the editor too, so stored layouts are applied while editing
/// a scene.
/// </summary>
[ExecuteInEditMode]
public class AspectRatioSettings : MonoBehaviour{

    [Serializable]
    public class AspectRatioSetting {
        public AspectRatio AspectRatio;
        public Vector3 Scale;
        public Vector3 Position;

        public AspectRatioSetting(AspectRatio ratio, Vector3 scale, Vector3 position) {
            AspectRatio = ratio;
            Scale = scale;
            Position = position;
        }
    }

    public List<AspectRatioSetting>	Settings;
    /// <summary>
    /// This is the key SaveAspectRatio writes under, and Start never changes it.
    /// </summary>
    public AspectRatio				CurrentAspectRatio;

    AspectRatioSetting	CurrentSetting;
    public bool			Save = false;

    void Start() {
        // The casts avoid integer division, which would truncate 1920/1080 to 1.
        UpdateAspectRatio(AspectRatioHelper.GetAspectRatio((float)Screen.width / (float)Screen.height));
    }

    void SaveAspectRatio() {
        if(Application.isEditor && !Application.isPlaying) {
            // FirstOrDefault returns null when this ratio has no entry, so a new entry is added.
            // Otherwise the existing one is overwritten, which keeps the list at one entry per
            // ratio.
            var currentSetting = Settings.FirstOrDefault(s => s.AspectRatio == CurrentAspectRatio);

            if(currentSetting == null) {
                // World position but local scale are captured; UpdateAspectRatio writes them back
                // to the same properties, so they round-trip.
                Settings.Add(new AspectRatioSetting(CurrentAspectRatio, this.gameObject.transform.localScale, this.gameObject.transform.position));
            } else {
                currentSetting.Position = this.gameObject.transform.position;
                currentSetting.Scale = this.gameObject.transform.localScale;
            }
        } else {
            Debug.LogError("Failed to save aspect ratio - must be in editor and not in play mode");
        }
    }

    void UpdateAspectRatio(AspectRatio aspectRatio) {
        CurrentSetting = GetSetting(aspectRatio);
        // When no entry exists, or Settings is null, the transform is left unchanged.
        if(CurrentSetting != null) {
            this.gameObject.transform.position = CurrentSetting.Position;
            this.gameObject.transform.localScale = CurrentSetting.Scale;
        }
    }

    /// <summary>
    /// A linear scan that returns the first entry for the ratio, or null.
    /// </summary>
    AspectRatioSetting GetSetting(AspectRatio aspectRatio) {
        AspectRatioSetting found = null;
        if(Settings != null) {
            foreach(AspectRatioSetting setting in Settings) {
                if(setting.AspectRatio == aspectRatio) {
                    found = setting;
                    break;
                }
            }
        }
        return found;
    }


}
