// Stand-in for NGUI 2.x (Tasharen Entertainment): UIPanel, which draws the widgets below it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
  [SerializeField] float mAlpha = 1f;

  public float alpha
  {
    get { return mAlpha; }
    set { mAlpha = Mathf.Clamp01(value); }
  }
}
