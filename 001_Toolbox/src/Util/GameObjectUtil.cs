using UnityEngine;

namespace Toolbox.Util
{
  public static class GameObjectUtil
  {
    /// <summary>
    /// Puts child under parent at the parent's origin, unrotated and unscaled.
    /// </summary>
    public static void AddChild (GameObject parent, GameObject child)
    {
      Transform childTransform = child.transform;
      childTransform.parent = parent.transform;
      childTransform.localPosition = Vector3.zero;
      childTransform.localRotation = Quaternion.identity;
      childTransform.localScale = Vector3.one;
    }
  }
}
