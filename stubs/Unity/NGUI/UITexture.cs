// Stand-in for NGUI 2.x (Tasharen Entertainment): UITexture, a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
  [SerializeField] Texture mTexture;

  public Texture mainTexture
  {
    get { return mTexture; }
    set { mTexture = value; }
  }
}
