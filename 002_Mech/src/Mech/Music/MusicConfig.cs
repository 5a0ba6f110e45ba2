using System;

namespace Mech.Music
{
    /**
     * Representation of data inside the MusicConfig.tab file.
     * Data output here will be pass into {@link MusicService.Initialize}
     * */
    [Serializable]
    public class MusicConfig
    {
        /// <summary>
        /// Each name is a clip under the Sound/ resources folder, loaded by MusicService.
        /// </summary>
        public String MainMenuMusicSoundName;
        public String GalaxyMapMusicSoundName;
        public String BattleMusicSoundName;
    }
}
