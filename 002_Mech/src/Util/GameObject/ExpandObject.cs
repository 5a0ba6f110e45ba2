using UnityEngine;

namespace Util.GameObject
{
    /// <summary>
    /// While enabled, grows its object by ExpandSpeed times its size per second (the damage pop-up
    /// burst on a hit crosshair).
    /// </summary>
    public class ExpandObject : MonoBehaviour
    {
        public float ExpandSpeed = 1f;

        void Update()
        {
            transform.localScale += transform.localScale * (ExpandSpeed * Time.deltaTime);
        }
    }
}
