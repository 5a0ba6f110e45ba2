// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo).
namespace UnityEngine
{
  /// <summary>
  /// Has only length and normalizedTime, not Unity's IsName, loop or hash members.
  /// </summary>
  public struct AnimatorStateInfo
  {
    readonly float stateLength;
    readonly float elapsed;

    internal AnimatorStateInfo (float length, float elapsed)
    {
      stateLength = length;
      this.elapsed = elapsed;
    }

    public float length { get { return stateLength; } }
    public float normalizedTime { get { return stateLength > 0f ? elapsed / stateLength : 1f; } }
  }
}
