// Stand-in for NGUI 2.x (Tasharen Entertainment): UIDragPanelContents, lets drags on an item
// scroll its draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
  public UIDraggablePanel draggablePanel;
}
