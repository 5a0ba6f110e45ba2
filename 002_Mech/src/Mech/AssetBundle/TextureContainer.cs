using UnityEngine;

namespace Mech.AssetBundle
{
    /// <summary>
    /// Loadable prefab that carries one texture, loaded by path for UI textures.
    /// </summary>
    public class TextureContainer : MonoBehaviour
    {
        public Texture Texture;
    }
}
