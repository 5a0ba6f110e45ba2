using UnityEngine;

namespace Mech.AssetBundle
{
    /// <summary>
    /// Loadable prefab that carries one animation clip for the mechs.
    /// </summary>
    public class AnimationContainer : MonoBehaviour
    {
        public AnimationClip AnimationClip;

        /// <summary>
        /// Destroys the container's object once its clip has been handed on or is no longer needed.
        /// </summary>
        public void Destroy()
        {
            Object.Destroy(gameObject);
        }
    }
}
