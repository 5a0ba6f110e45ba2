/*
 * Switches the game between its scenes. Each public Switch method records the target scene and
 * hands a loader function to the loading service, which runs it and then calls onSceneLoaded. Each
 * loader enables the matching scene controller and GUI and joins their LoadingStatus objects, plus
 * any pending mech 3D loads, into one status. Enable keeps a single SceneController active by
 * disabling the previous one first. Login, hangar and galactic war switches are skipped with a
 * warning when that scene is already current; main menu and battle switches load every time.
 */
using System;
using Mech.Battle.Pvp;
using Mech.Model.MechParts;
using Mech.GameData;
using Mech.Model.Ship;
using Toolbox.DependencyInjection;
using UnityEngine;
using DependencyInjection = Toolbox.DependencyInjection;
using Toolbox.Util.Resources;

namespace Mech.SceneControllers {
    public class MechScenesManager {
        // This class is key to the notion of preloading. When a scene is switched to, any external resources needed by that scene must be dependency injected here.
        // If an external resource is changed as part of the scene control switching, then set it with a dependency injector.
        // One can add in extra logic for alternative scene switching when interfaces change here.
        private enum SceneType
        {
            NONE,
            LOGIN,
            MAIN_MENU,
            HANGAR,
            GALACTIC_WAR,
            BATTLE_SCENE
        };
       
        [Inject] private MainMenuSceneController mainMenuSceneController;
        [Inject] private GalacticWarSceneController galacticWarSceneController;
        [Inject] private HangarSceneController hangarSceneController;
        [Inject] private BattleSceneController battleSceneController;

        [Inject] private Toolbox.UI.MechGuiService mechGuiService;
        [Inject] private Mech.Loading.LoadingService loadingService;

        /// <summary>
        /// The controller last enabled through Enable; null until the first scene loads.
        /// </summary>
        private SceneController enabledSceneController;

        /// <summary>
        /// Starts as NONE, the enum default, so the first switch to any scene loads. It is set
        /// before loading begins, not when loading finishes.
        /// </summary>
        private SceneType currentScene;

        public MechScenesManager()
        {
        }

        public void SwitchToLoginScreen(Action onSceneLoaded = null)
        {
            TryLoadingScene(SceneType.LOGIN, LoadLoginGUI, onSceneLoaded);
        }

        public void SwitchToMainMenuScene(Action onSceneLoaded = null)
        {
            currentScene = SceneType.MAIN_MENU;
            loadingService.DisplayLoading(LoadMainMenuScene, onSceneLoaded);
        }

        public void SwitchToHangarScene(Action onSceneLoaded = null)
        {
            TryLoadingScene(SceneType.HANGAR, LoadHangarScene, onSceneLoaded);
        }

        public void SwitchToGalacticWarScene(Action onSceneLoaded = null)
        {
            TryLoadingScene(SceneType.GALACTIC_WAR, LoadGalacticWarScene, onSceneLoaded);
        }

        public void SwithToEnemyEngageScene(int environmentId, Action onSceneLoaded = null)
        {
            // SceneId is assigned before DisplayLoading, so it is in place before the loader
            // enables the battle controller.
            battleSceneController.SceneId = environmentId;
            currentScene = SceneType.BATTLE_SCENE;
            loadingService.DisplayLoading(LoadEnemyEngageScene, onSceneLoaded);
        }

        public void SwitchToBattleScene(int sceneId, Action onSceneLoaded = null)
        {
            battleSceneController.SceneId = sceneId;
            currentScene = SceneType.BATTLE_SCENE;
            loadingService.DisplayLoading(LoadBattleScene, onSceneLoaded);
        }

        private LoadingStatus LoadLoginGUI()
        {
            return mechGuiService.EnableLoginGUI();
        }

        private LoadingStatus LoadMainMenuScene()
        {        
            // Combines the controller and main menu GUI statuses, then adds each player mech whose
            // 3D model is still loading, so the loading screen also waits for those models.
            LoadingStatus loadingStatus = Enable(mainMenuSceneController).SetChildLoadingStatus(mechGuiService.EnableMainMenuGUI());
            foreach (Ship ship in GameContainer.Player.Ships) {
                foreach(Mech.Model.MechParts.Mech mech in ship.Mechs.Values) {
                    if (!mech.Mech3DLoadingStatus.IsDone) {
                        loadingStatus.SetChildLoadingStatus(mech.Mech3DLoadingStatus);
                    }
                }
            }
            return loadingStatus;
        }

        private LoadingStatus LoadHangarScene()
        {
            return Enable(hangarSceneController).SetChildLoadingStatus(mechGuiService.EnableHangarGUI());
        }

        private LoadingStatus LoadGalacticWarScene()
        {
            LoadingStatus loadingStatus = new LoadingStatus("GalacticWarSceneLoader");
            // The controller is enabled only inside the GUI's callback, so the galactic war
            // controller starts after its GUI is ready. The wrapper status is marked complete only
            // there.
            loadingStatus.SetChildLoadingStatus(mechGuiService.EnableGalacticWarGUI((gui) => {
                loadingStatus.SetChildLoadingStatus(Enable(galacticWarSceneController));
                loadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
                }));
            return loadingStatus;        
        }

        private LoadingStatus LoadEnemyEngageScene()
        {
            LoadingStatus loadingStatus = Enable(battleSceneController).SetChildLoadingStatus(mechGuiService.EnableOpponentMatchingGUI());
            return loadingStatus;
        }

        private LoadingStatus LoadBattleScene()
        {
            LoadingStatus loadingStatus = Enable(battleSceneController).SetChildLoadingStatus(mechGuiService.EnableMechChooseForFightGUI());
            // Skips empty (default) slots in the matched opponent's mech list and waits for each
            // remaining opponent mech's 3D model.
            foreach (MechInBattle mechInBattle in GameContainer.BattleState.MatchedOpponentInfo.Mechs) {
                if (mechInBattle != default(MechInBattle)) {
                    loadingStatus.SetChildLoadingStatus(mechInBattle.mech.Mech3DLoadingStatus);
                }
            }
            return loadingStatus;
        }

        private void TryLoadingScene(SceneType sceneType, Func<LoadingStatus> loadFunction, Action onSceneLoaded)
        {
            // currentScene is updated before DisplayLoading, so a repeat request for the same
            // scene is rejected even while that scene is still loading.
            if (sceneType != currentScene) {
                currentScene = sceneType;
                loadingService.DisplayLoading(loadFunction, onSceneLoaded);
            } else {
                Debug.LogWarning("Tried to load " + sceneType + " which is already loaded.");
            }
        }

        private LoadingStatus Enable(SceneController toBeEnabled)
        {
            LoadingStatus status;
            // Re-enabling the active controller returns an already-completed status without
            // calling Enable again. Otherwise the old controller is disabled before the new one's
            // OnEnable runs.
            if (enabledSceneController != toBeEnabled) {
                if(enabledSceneController != null) {
                    enabledSceneController.Disable();
                }        
                enabledSceneController = toBeEnabled;
                status = enabledSceneController.Enable();
            } else {
                status = LoadingStatus.COMPLETED_LOADING_STATUS("MechScenesManager:Enable"); 
            }
            return status;
        }
    }
}
