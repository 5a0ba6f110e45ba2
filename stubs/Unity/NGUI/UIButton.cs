// Stand-in for NGUI 2.x (Tasharen Entertainment): UIButton. A disabled button takes no clicks
// (in NGUI its collider is switched off; here UICamera.Click checks isEnabled).
using UnityEngine;

public class UIButton : UIButtonColor
{
  [SerializeField] bool mEnabled = true;

  public bool isEnabled
  {
    get { return mEnabled; }
    set { mEnabled = value; }
  }
}
