/*
 * Sliced sprite whose type is fixed to Tiled; it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite {

	override public Type type { get { return Type.Tiled; } }
}
