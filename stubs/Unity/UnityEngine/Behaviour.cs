// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled.
namespace UnityEngine
{
  public class Behaviour : Component
  {
    internal bool enabledFlag = true;

    public bool enabled
    {
      get { return enabledFlag; }
      set
      {
        if (enabledFlag == value)
          return;
        enabledFlag = value;
        Engine.RefreshEnabled (this);
      }
    }

    public bool isActiveAndEnabled
    {
      get { return enabledFlag && (object)owner != null && owner.activeInHierarchy; }
    }
  }
}
