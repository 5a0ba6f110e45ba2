// Stand-in for NGUI 2.x (Tasharen Entertainment): UIButton. As in NGUI, isEnabled is the state of
// the button's collider (a disabled collider takes no clicks); a button without a collider keeps
// the state itself.
using UnityEngine;

public class UIButton : UIButtonColor
{
  [SerializeField] bool mEnabled = true;

  public bool isEnabled
  {
    get
    {
      Collider col = GetComponent<Collider>();
      return col != null ? col.enabled : mEnabled;
    }
    set
    {
      mEnabled = value;
      Collider col = GetComponent<Collider>();
      if (col != null) col.enabled = value;
    }
  }
}
