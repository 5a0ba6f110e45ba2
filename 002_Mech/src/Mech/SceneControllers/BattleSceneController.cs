/*
 * Builds the 3D battle scene when the controller is enabled and removes it when disabled. OnEnable
 * starts three asset loads (the scene prefab chosen by SceneId, the battle camera, and a faction
 * shadow template) and returns a single loading status that has the camera and shadow loads
 * attached as children. The callbacks store the created objects, GetFactionShadowObject hands out
 * the shadows per faction, and OnDisable destroys whatever was created and restores the screen
 * sleep setting.
 */
using MilaDex;
using Mech.Model.Galaxy;
using Toolbox.DependencyInjection;
using Toolbox.Util;
using Toolbox.Util.Resources;
using UnityEngine;

namespace Mech.SceneControllers
{
    public class BattleSceneController : SceneController
    {
		private const string BATTLE_SCENE_PATH = "Scene3DPrefabs/BattleScenes/BattleScene{0}";
        private const string BATTLE_CAMERA = "Scene3DPrefabs/BattleScenes/BattleCamera_Root";
        private const string FACTION_SHADOW = "Characters/Addons/FactionShadow";

        [Inject]
        private HBGResources hbgResources;

        private GameObject BattleSceneObject;
        public GameObject BattleCamera;
        private GameObject factionAShadowObject;
        private GameObject factionBShadowObject;
        
        /// <summary>
        /// Chooses the scene prefab. For example, SceneId 3 loads
        /// "Scene3DPrefabs/BattleScenes/BattleScene3". It must be set before OnEnable runs.
        /// </summary>
        public int SceneId;

        protected override LoadingStatus OnEnable()
        {
            // Keeps the device screen awake during battle; OnDisable sets it back to the system
            // setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            var loadingStatus = hbgResources.Instantiate<GameObject>(string.Format(BATTLE_SCENE_PATH, SceneId), sceneObject =>
				{
					BattleSceneObject = sceneObject;
				});

            loadingStatus.SetChildLoadingStatus(hbgResources.Instantiate<GameObject>(BATTLE_CAMERA, cameraObject =>
                {
                    BattleCamera = cameraObject;
                }));

            loadingStatus.SetChildLoadingStatus(hbgResources.Instantiate<GameObject>(FACTION_SHADOW, factionShadowObject =>
                {
                    this.factionAShadowObject = factionShadowObject;
                    // The loaded object serves faction A, and a clone serves faction B, so each
                    // faction has its own shadow object.
                    this.factionBShadowObject = (GameObject) GameObject.Instantiate(factionShadowObject);

                    var factionAShadowColor = UIScheme.Colors["FACTION_A_FG"];
                    var factionBShadowColor = UIScheme.Colors["FACTION_B_FG"];
                    // Both faction foreground colours are used at 25% opacity, so the shadows stay
                    // translucent.
                    factionAShadowColor.a = 0.25f;
                    factionBShadowColor.a = 0.25f;

                    // Accessing renderer.material gives each renderer its own material instance,
                    // so setting the two colours does not overwrite each other.
                    factionAShadowObject.renderer.material.SetColor("_Color", factionAShadowColor);
                    factionBShadowObject.renderer.material.SetColor("_Color", factionBShadowColor);
                }));
            return loadingStatus;
        }

        /// <summary>
        /// Returns null and logs an error for NONE or any unlisted faction. It also returns null if
        /// the shadow load has not finished yet.
        /// </summary>
        public GameObject GetFactionShadowObject(Faction faction)
        {
            GameObject retVal = null;
            switch(faction)
            {
                default:
                case Faction.NONE:
                    Debug.LogError("Invalid faction shadow request for " + faction);
                    break;
                case Faction.FACTION_A:
                    retVal = this.factionAShadowObject;
                    break;
                case Faction.FACTION_B:
                    retVal = this.factionBShadowObject;
                    break;
            }
            return retVal;
        }

        protected override void OnDisable()
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            // Each object is checked separately because any of the loads may not have completed.
            if (BattleSceneObject != null)
            {
                UnityEngine.Object.Destroy(BattleSceneObject);
            }
            if (BattleCamera != null)
            {
                UnityEngine.Object.Destroy(BattleCamera);
            }

            if (factionAShadowObject != null)
            {
                UnityEngine.Object.Destroy(factionAShadowObject);
            }

            if (factionBShadowObject != null)
            {
                UnityEngine.Object.Destroy(factionBShadowObject);
            }
        }
    }
}
