// Stand-in for NGUI 2.x (Tasharen Entertainment): UILabel, a text widget holding its text.
using UnityEngine;

public class UILabel : UIWidget
{
  [SerializeField] string mText = "";

  public string text
  {
    get { return mText; }
    set { mText = value ?? ""; }
  }
}
