// Stand-in for NGUI 2.x (Tasharen Entertainment): UISprite, a widget showing a sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
  public enum Type
  {
    Simple,
    Sliced,
    Tiled
  }

  [SerializeField] UIAtlas mAtlas;
  [SerializeField] string mSpriteName;

  public virtual Type type
  {
    get { return Type.Simple; }
  }

  public UIAtlas atlas
  {
    get { return mAtlas; }
    set { mAtlas = value; }
  }

  public string spriteName
  {
    get { return mSpriteName; }
    set { mSpriteName = value; }
  }
}
