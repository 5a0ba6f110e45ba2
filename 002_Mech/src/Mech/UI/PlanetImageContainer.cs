/*
 * Holds two texture arrays of planet images, filled through the Unity inspector because the fields
 * are public on a MonoBehaviour.
 */
using UnityEngine;

namespace Mech.UI
{
    public class PlanetImageContainer : MonoBehaviour
    {
        public Texture2D[] PlanetInfoImages;
        public Texture2D[] PlanetEnviornmentImages;
    }
}
