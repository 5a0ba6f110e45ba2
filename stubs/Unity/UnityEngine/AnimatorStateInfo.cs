// Stand-in for the Unity engine (UnityEngine.AnimatorStateInfo).
namespace UnityEngine
{
  public struct AnimatorStateInfo
  {
    readonly string stateName;
    readonly float stateLength;
    readonly float elapsed;

    internal AnimatorStateInfo (string stateName, float length, float elapsed)
    {
      this.stateName = stateName;
      stateLength = length;
      this.elapsed = elapsed;
    }

    internal static int Hash (string name)
    {
      unchecked
      {
        int h = 17;
        foreach (char c in name ?? "")
          h = h * 31 + c;
        return h;
      }
    }

    public float length { get { return stateLength; } }
    public float normalizedTime { get { return stateLength > 0f ? elapsed / stateLength : 1f; } }
    public int nameHash { get { return Hash (stateName); } }
    public int tagHash { get { return 0; } }
    public bool loop { get { return false; } }
    public bool IsName (string name) { return name == stateName || (stateName != null && name != null && name.EndsWith ("." + stateName)); }
    public bool IsTag (string tag) { return false; }
  }
}
