// Stand-in for NGUI 2.x (Tasharen Entertainment): UIEventListener, which forwards the UICamera
// messages its GameObject receives to delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
  public delegate void VoidDelegate (GameObject go);

  public VoidDelegate onClick;
  public VoidDelegate onDoubleClick;

  void OnClick ()
  {
    if (onClick != null) onClick(gameObject);
  }

  void OnDoubleClick ()
  {
    if (onDoubleClick != null) onDoubleClick(gameObject);
  }

  public static UIEventListener Get (GameObject go)
  {
    UIEventListener listener = go.GetComponent<UIEventListener>();
    if (listener == null) listener = go.AddComponent<UIEventListener>();
    return listener;
  }
}
