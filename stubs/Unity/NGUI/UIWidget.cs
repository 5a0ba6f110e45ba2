// Stand-in for NGUI 2.x (Tasharen Entertainment): UIWidget, base of labels, sprites and textures.
// Holds the widget state; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
  [SerializeField] protected Color mColor = Color.white;
  [SerializeField] protected string mColorScheme;

  public Color color
  {
    get { return mColor; }
    set { mColor = value; }
  }

  public float alpha
  {
    get { return mColor.a; }
    set { Color c = mColor; c.a = value; color = c; }
  }

  // Project addition to its NGUI copy: the name of the colour scheme the widget is drawn in
  // (the names are the MechConquestColorSchemes constants). The stand-in keeps the name.
  public string ColorScheme
  {
    get { return mColorScheme; }
    set { mColorScheme = value; }
  }

  public virtual void MakePixelPerfect ()
  {
  }
}
