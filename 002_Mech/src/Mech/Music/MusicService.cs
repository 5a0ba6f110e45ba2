/*
 * Builds a dedicated audio object with a listener and a looping, initially silent source, then
 * plays main menu music and follows UI view changes. audioState records which track is playing; on
 * each enabled view, only the transitions allowed from that state are checked, by exact view path.
 * Every track change loads the clip from the Sound resources folder and runs a coroutine that
 * fades the old clip out over one second, unloads it, swaps in the new clip and fades it in to the
 * configured music volume.
 */
using System.Collections;
using UnityEngine;
using Mech.GameData;
using Toolbox.DependencyInjection;
using Toolbox.UI;
using Toolbox.Unity;

namespace Mech.Music
{
    /**
     * Plays the background music and cross-fades to another song
     * when the displayed view changes.
     * */
    public class MusicService : InitializeDependency
    {
        private enum AudioState
        {
            MAIN_MENU_MUSIC, BATTLE_MUSIC, GALAXY_MAP_MUSIC
        }

        private const string AUDIO_MANAGER_NAME = "_AudioManager";
        private const string RESOURCE_AUDIO_PATH_PREFIX = "Sound/";
        private const float SECONDS_TO_TWEEN_SONG = 1.0f;

        private AudioSource audioSource;
        private GameObject audioManager;

        [Inject]
        private MechGuiService mechGuiService;
        [Inject]
        private MonoBehaviourWrapper monoBehaviourWrapper;

        /// <summary>
        /// Never set before the first view change, so it starts as MAIN_MENU_MUSIC, the enum's
        /// first member, which matches the clip Initialize plays.
        /// </summary>
        private AudioState audioState;

        public void Initialize()
        {
            audioManager = new GameObject(AUDIO_MANAGER_NAME);
            audioManager.AddComponent<AudioListener>();
            this.audioSource = audioManager.AddComponent<AudioSource>();
            this.audioSource.loop = true;
            // Starts silent so the first fade-in ramps up from 0.
            this.audioSource.volume = 0;
            mechGuiService.OnUIEnabled += OnViewChanged;
            PlayAudioClip(GameContainer.Config.MusicConfig.MainMenuMusicSoundName);
        }

        private void OnViewChanged(ViewController viewController)
        {
            // From the main menu, the opponent matching view leads to battle and the galactic war
            // view to the galaxy map; from the galaxy map, to the main menu or matching; from
            // battle, only to the main menu. Any other view keeps the current track.
            switch (audioState)
            {
                case AudioState.GALAXY_MAP_MUSIC:
                    CheckGalaxyMenuMusicState(viewController);
                    break;
                case AudioState.MAIN_MENU_MUSIC:
                    CheckMainMenuMusicState(viewController);
                    break;
                case AudioState.BATTLE_MUSIC:
                    CheckBattleMusicState(viewController);
                    break;
                default:
                    Debug.LogError("Invalid Music State (Not Handled: " + this.audioState);
                    break;
            }
        }

        private void CheckGalaxyMenuMusicState(ViewController viewController)
        {
            if (viewController.ViewFilePath == "MainMenu/MainMenuUI2D")
            {
                PlayAudioClip(GameContainer.Config.MusicConfig.MainMenuMusicSoundName);
                audioState = AudioState.MAIN_MENU_MUSIC;
            }
            else if (viewController.ViewFilePath == "GalacticWar/OpponentMatchingUI2D")
            {
                PlayAudioClip(GameContainer.Config.MusicConfig.BattleMusicSoundName);
                audioState = AudioState.BATTLE_MUSIC;
            }
        }
        
        private void CheckMainMenuMusicState(ViewController viewController)
        {
            if (viewController.ViewFilePath == "GalacticWar/OpponentMatchingUI2D")
            {
                PlayAudioClip(GameContainer.Config.MusicConfig.BattleMusicSoundName);
                audioState = AudioState.BATTLE_MUSIC;
            }
            else if (viewController.ViewFilePath == "GalacticWar/GalacticWarUI2D")
            {
                PlayAudioClip(GameContainer.Config.MusicConfig.GalaxyMapMusicSoundName);
                audioState = AudioState.GALAXY_MAP_MUSIC;
            }
        }
        
        private void CheckBattleMusicState(ViewController viewController)
        {
            if (viewController.ViewFilePath == "MainMenu/MainMenuUI2D")
            {
                PlayAudioClip(GameContainer.Config.MusicConfig.MainMenuMusicSoundName);
                audioState = AudioState.MAIN_MENU_MUSIC;
            }
        }

        private void PlayAudioClip(string audioClipName)
        {
            var audioClip = (AudioClip)Resources.Load(RESOURCE_AUDIO_PATH_PREFIX +audioClipName, typeof(AudioClip));
            monoBehaviourWrapper.StartCoroutine(TransitionMusic(audioClip));
        }

        private IEnumerator TransitionMusic(AudioClip audioClip)
        {
            TweenVolume tweenVolume;
            // On the first call there is no clip yet, so nothing is faded out and the new clip
            // starts at once.
            if (this.audioSource.clip != null)
            {
                tweenVolume = UITweener.Begin<TweenVolume>(audioManager, SECONDS_TO_TWEEN_SONG);
                tweenVolume.from = GameContainer.Config.MusicVolume;
                tweenVolume.to = 0;
                // Waits the tween's full duration so the old clip is silent before it is unloaded
                // and replaced.
                yield return (new WaitForSeconds(SECONDS_TO_TWEEN_SONG));
                // The fade-out tween is removed immediately, before the fade-in tween is begun on
                // the same object.
                Object.DestroyImmediate(tweenVolume);
                Resources.UnloadAsset(audioSource.clip);
            }

            this.audioSource.clip = audioClip;
            this.audioSource.Play();

            tweenVolume = UITweener.Begin<TweenVolume>(audioManager, SECONDS_TO_TWEEN_SONG);
            tweenVolume.from = 0;
            tweenVolume.to = GameContainer.Config.MusicVolume;
            yield return (new WaitForSeconds(SECONDS_TO_TWEEN_SONG));
            Object.Destroy(tweenVolume);
        }
    }
}
