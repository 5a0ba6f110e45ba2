// Stand-in for the Unity engine (UnityEngine.GUILayoutOption).
namespace UnityEngine
{
  public sealed class GUILayoutOption
  {
    internal GUILayoutOption (string kind, object value)
    {
      Kind = kind;
      Value = value;
    }

    internal string Kind { get; private set; }
    internal object Value { get; private set; }
  }
}
