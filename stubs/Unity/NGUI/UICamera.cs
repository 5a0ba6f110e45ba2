// Stand-in for NGUI 2.x (Tasharen Entertainment): UICamera, which turns touches and clicks on
// the UI camera into messages (OnPress, OnSelect, OnClick, OnDoubleClick, OnInput) sent to the
// touched GameObject. There is no raycasting here: the host names the touched object through
// Click (a tap) and types through Type.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
  static List<UICamera> mList = new List<UICamera>();

  public static Camera currentCamera;
  public static Vector2 lastTouchPosition = Vector2.zero;

  static GameObject mSel;
  static GameObject mLastClicked;
  static float mLastClickTime;

  public Camera cachedCamera { get { return GetComponent<Camera>(); } }

  // The object that has the input focus (a UIInput gets typed text while selected). Changing it
  // sends OnSelect(false) to the old object and OnSelect(true) to the new one.
  public static GameObject selectedObject
  {
    get { return mSel; }
    set
    {
      if (mSel == value) return;
      GameObject old = mSel;
      mSel = value;
      if (old != null) Notify(old, "OnSelect", false);
      if (mSel != null) Notify(mSel, "OnSelect", true);
    }
  }

  void Awake ()
  {
    mList.Add(this);
  }

  void OnDestroy ()
  {
    mList.Remove(this);
  }

  // The UICameras that draw the layer: those sitting on that layer whose culling mask includes
  // it, or else any whose culling mask includes it (a camera's mask is "everything" unless the
  // scene sets it).
  static List<UICamera> CamerasForLayer (int layer)
  {
    int layerMask = 1 << layer;
    List<UICamera> onLayer = new List<UICamera>();
    List<UICamera> masked = new List<UICamera>();
    foreach (UICamera cam in mList)
    {
      Camera uc = cam.cachedCamera;
      if (uc == null || (uc.cullingMask & layerMask) == 0) continue;
      masked.Add(cam);
      if (cam.gameObject.layer == layer) onLayer.Add(cam);
    }
    return onLayer.Count > 0 ? onLayer : masked;
  }

  // The UICameras that draw the object: the one it sits under in the hierarchy (the views and
  // popups are parented under their camera), or else those that draw its layer.
  static List<UICamera> CamerasFor (GameObject go)
  {
    UICamera above = go.GetComponentInParent<UICamera>();
    if (above != null) return new List<UICamera> { above };
    return CamerasForLayer(go.layer);
  }

  // The first working UICamera (enabled, on an active object) among those that draw the object:
  // the one whose raycast hits it.
  static UICamera FindEventCamera (GameObject go)
  {
    foreach (UICamera cam in CamerasFor(go))
    {
      if (cam.enabled && cam.gameObject.activeInHierarchy) return cam;
    }
    return null;
  }

  public static void Notify (GameObject go, string funcName, object obj)
  {
    if (go != null && go.activeInHierarchy)
    {
      go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
  }

  // A tap on the given object, as UICamera processes one: OnPress(true), selection, OnPress(false),
  // OnClick (and OnDoubleClick on a second tap within 0.25 s); Input sees a touch end in the next
  // frame. Nothing is sent, and false is returned, when the tap could not reach the object: it is
  // inactive, its collider or UIButton is disabled, or the UICameras that draw it are all disabled
  // (as when a popup disables the cameras below it).
  public static bool Click (GameObject go)
  {
    if (!CanReceive(go)) return false;

    UICamera cam = FindEventCamera(go);
    currentCamera = cam != null ? cam.cachedCamera : null;
    if (currentCamera != null)
    {
      Vector3 screen = currentCamera.WorldToScreenPoint(go.transform.position);
      lastTouchPosition = new Vector2(screen.x, screen.y);
    }

    Notify(go, "OnPress", true);
    selectedObject = go;
    Notify(go, "OnPress", false);
    Notify(go, "OnClick", null);

    float time = Time.realtimeSinceStartup;
    if (mLastClicked == go && time - mLastClickTime < 0.25f)
    {
      Notify(go, "OnDoubleClick", null);
    }
    mLastClicked = go;
    mLastClickTime = time;
    Input.Tap(lastTouchPosition);
    return true;
  }

  // Typing on the keyboard: selects the object (as a tap on the input field would) and sends
  // the typed text as OnInput. A '\n' in the text submits, a '\b' deletes the last character.
  public static bool Type (GameObject go, string text)
  {
    if (!CanReceive(go)) return false;
    selectedObject = go;
    Notify(go, "OnInput", text);
    return true;
  }

  static bool CanReceive (GameObject go)
  {
    if (go == null || !go.activeInHierarchy) return false;
    Collider col = go.GetComponent<Collider>();
    if (col != null && !col.enabled) return false;
    UIButton button = go.GetComponent<UIButton>();
    if (button != null && !button.isEnabled) return false;
    // An object no UICamera draws is let through: the host does not model cameras for it.
    // Otherwise a working UICamera that draws it is needed.
    return CamerasFor(go).Count == 0 || FindEventCamera(go) != null;
  }
}
