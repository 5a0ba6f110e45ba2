using UnityEngine;

namespace Mech.Level
{
    /// <summary>
    /// Controls values to be applied on awake for every level
    /// </summary>
    [ExecuteInEditMode]
    public class LevelSceneConfig : MonoBehaviour
    {

        /// <summary>Background image used for Skybox</summary>
        public Material SkyboxMaterial;
        /// <summary>Ambient light color that filters the entire background</summary>
        public Color AmbientLight;

        /// <summary>
        /// Runs in edit mode as well, so the editor view shows the same sky and ambient light as
        /// play.
        /// </summary>
        private void Awake()
        {
            RenderSettings.skybox = SkyboxMaterial;
            // A default Color gives black ambient light when the field is left unset.
            RenderSettings.ambientLight = AmbientLight;
        }
    }
}
