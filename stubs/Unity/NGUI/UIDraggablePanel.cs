// Stand-in for NGUI 2.x (Tasharen Entertainment): UIDraggablePanel, a scrollable clipped panel.
// There is no dragging or clipping in the stand-in; ResetPosition has nothing to move back.
using UnityEngine;

public class UIDraggablePanel : IgnoreTimeScale
{
  public void ResetPosition ()
  {
  }
}
