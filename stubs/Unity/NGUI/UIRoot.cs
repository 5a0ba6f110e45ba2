// Stand-in for NGUI 2.x (Tasharen Entertainment): UIRoot, the root of a UI hierarchy.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
  static List<UIRoot> mRoots = new List<UIRoot>();

  void Awake ()
  {
    mRoots.Add(this);
  }

  void OnDestroy ()
  {
    mRoots.Remove(this);
  }

  // Sends the message to every object under every UI root.
  public static void Broadcast (string funcName)
  {
    foreach (UIRoot root in mRoots.ToArray())
    {
      if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }
  }
}
