// Stand-in for NGUI 2.x (Tasharen Entertainment): UISlicedSprite, the legacy nine-sliced sprite.
using UnityEngine;

public class UISlicedSprite : UISprite
{
  public override Type type
  {
    get { return Type.Sliced; }
  }
}
