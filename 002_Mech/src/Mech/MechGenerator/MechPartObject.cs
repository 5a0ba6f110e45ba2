using Mech.StaticData;
using UnityEngine;

namespace Mech.MechGenerator
{
    /// <summary>
    /// Pairs a part template with its instantiated GameObject and tints the part. SetColor writes
    /// the color into the "_Color" property of every material on each SkinnedMeshRenderer under the
    /// object.
    /// </summary>
    internal class MechPartObject
    {
        public readonly MechPartTemplate PartTemplate;
        public readonly GameObject GameObject;

        /// <summary>
        /// The Color argument converts implicitly to Color32 for SetColor.
        /// </summary>
        internal MechPartObject(MechPartTemplate partTemplate, GameObject gameObject, Color color)
        {
            this.PartTemplate = partTemplate;
            this.GameObject = gameObject;

            SetColor(color);
        }

        public void SetColor(Color32 color)
        {
            SkinnedMeshRenderer[] skinnedMeshRenderers = GameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
            {
                // Reading renderer.materials gives per-renderer material instances in Unity, so
                // the tint affects only this part.
                foreach (Material material in skinnedMeshRenderer.materials)
                {
                    material.SetColor("_Color", color);
                }
            }
        }
    }
}
