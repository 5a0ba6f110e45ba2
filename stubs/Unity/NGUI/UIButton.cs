// Stand-in for NGUI 2.x (Tasharen Entertainment): UIButton. A disabled button takes no clicks:
// isEnabled is the state of the object's collider when it has one (as in NGUI), else a flag.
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
