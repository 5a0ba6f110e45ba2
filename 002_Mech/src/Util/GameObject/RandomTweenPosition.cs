using UnityEngine;

namespace Util.GameObject
{
    /// <summary>
    /// Starts a position tween from where its object is to a random point offset between MinOffset
    /// and MaxOffset, over Duration seconds (damage pop-ups drifting away).
    /// </summary>
    public class RandomTweenPosition : MonoBehaviour
    {
        public Vector3 MinOffset = new Vector3(-25f, 25f, 0f);
        public Vector3 MaxOffset = new Vector3(25f, 50f, 0f);
        public float Duration = 1f;

        public TweenPosition Initialize()
        {
            Vector3 from = transform.localPosition;
            Vector3 offset = new Vector3(
                Random.Range(MinOffset.x, MaxOffset.x),
                Random.Range(MinOffset.y, MaxOffset.y),
                Random.Range(MinOffset.z, MaxOffset.z));
            TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(gameObject, Duration);
            tweenPosition.from = from;
            tweenPosition.to = from + offset;
            return tweenPosition;
        }
    }
}
